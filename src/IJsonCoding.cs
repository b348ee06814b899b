/*
 * Implementers fill the passed Hashtable; Encode returns nothing, so that table is the output.
 */
using System.Collections;

public interface IJsonCoding {
	void Encode(Hashtable hash);
}
