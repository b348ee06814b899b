/// <summary>
/// Passes for any reported place numbered no higher than MinimumTopPlace, e.g. place 100 passes and
/// 101 fails.
/// </summary>
public class ReachTopAnyAchievement : Achievement {
	public int MinimumTopPlace = 100;

	public override bool Check(int number) {
		return number <= MinimumTopPlace;
	}
}
