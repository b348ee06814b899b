/// <summary>
/// Unlocks once GSApp.DuelsWon reaches DuelsWinCount, which defaults to one.
/// </summary>
public class DuelsWinsAchievement : Achievement {
	public int DuelsWinCount = 1;

	public override bool Check() {
		return GSApp.DuelsWon >= DuelsWinCount;
	}
}
