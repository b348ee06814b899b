public class CompleteLevelAchievement : Achievement {
	public int LevelsCount = 1;

	public override bool Check() {
		return GetCompleteLevelCount() >= LevelsCount;
	}

	private int GetCompleteLevelCount() {
		int num = 0;
		foreach (UserProfile.LevelResults level in GSApp.UserProfile.Levels) {
			if (level.IsPassed) {
				num++;
			}
		}
		return num;
	}
}
