/*
 * Flag helpers for two flag enums. One counts the set bits of a bonus-position value. The others
 * test whether every bit of a flag is present.
 */
#region Extension methods

public static class EnumExtensions
{
	public static int GetFlagsCount(this GSBonusPositions e) {
		int i = (int)e;
		int count = 0;
		while (i != 0) {
			// Each pass clears the lowest set bit, so the loop runs once per set bit: 0b1010
			// becomes 0b1000, then 0, giving a count of 2.
			i = i & (i - 1);
			count++;
		}
		
		return count;
	}
	
	public static bool IsSet(this GSBonusPositions e, GSBonusPositions flag) {
		return (e & flag) == flag;
	}
	
	public static bool IsSet(this UserProfile.ChangesFlags e, UserProfile.ChangesFlags flag) {
		return (e & flag) == flag;
	}
}

#endregion
