/*
 * Holds four unsigned 32-bit values as a plain value type with public fields.
 */
using UnityEngine;

internal struct ABCDStruct
{    
	public uint A;
	public uint B;
	public uint C;
	public uint D;    
}
