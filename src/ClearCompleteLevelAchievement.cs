public class ClearCompleteLevelAchievement : Achievement {
	public int LevelsCount = 1;

	public override bool Check() {
		return GetClearCompleteLevelCount() >= LevelsCount;
	}

	private int GetClearCompleteLevelCount() {
		int num = 0;
		foreach (UserProfile.LevelResults level in GSApp.UserProfile.Levels) {
			if (level.IsClear && level.IsPassed) {
				num++;
			}
		}
		return num;
	}
}
