/// <summary>
/// Unlocks once at least LevelsCount profile levels are both passed and marked clear; with the
/// default of 1, one such level is enough.
/// </summary>
public class ClearCompleteLevelAchievement : Achievement {
	public int LevelsCount = 1;

	public override bool Check() {
		return GetClearCompleteLevelCount() >= LevelsCount;
	}

	private int GetClearCompleteLevelCount() {
		int count = 0;
		foreach (UserProfile.LevelResults level in GSApp.UserProfile.Levels) {
			if (level.IsClear && level.IsPassed) {
				count++;
			}
		}
		return count;
	}
}
