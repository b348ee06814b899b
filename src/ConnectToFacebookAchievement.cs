/// <summary>
/// Unlocks once GSApp records that the player has ever logged in to Facebook.
/// </summary>
public class ConnectToFacebookAchievement : Achievement {
	public override bool Check() {
		return GSApp.HasEverLoggedInFb;
	}
}
