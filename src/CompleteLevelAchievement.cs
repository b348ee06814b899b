/// <summary>
/// Unlocks when the number of passed profile levels reaches LevelsCount, whether or not those
/// levels were cleared.
/// </summary>
public class CompleteLevelAchievement : Achievement {
	public int LevelsCount = 1;

	public override bool Check() {
		return GetCompleteLevelCount() >= LevelsCount;
	}

	private int GetCompleteLevelCount() {
		int count = 0;
		foreach (UserProfile.LevelResults level in GSApp.UserProfile.Levels) {
			if (level.IsPassed) {
				count++;
			}
		}
		return count;
	}
}
