/// <summary>
/// Unlocks once GSApp records that the player has ever invited a friend.
/// </summary>
public class InviteFacebookFriendAchievement : Achievement {
	public override bool Check() {
		return GSApp.HasEverInvitedFriend;
	}
}
