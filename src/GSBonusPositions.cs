/*
 * Flags of three bonus slots that combine bitwise, e.g. First | Third = 5, while None is 0.
 */
using System;
[Flags]
public enum GSBonusPositions
{
	None = 0,
	First = 1,
	Second = 2,
	Third = 4,
}
