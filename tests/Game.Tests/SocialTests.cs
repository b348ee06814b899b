/*
 * Checks the social login, the game network's scores, achievements and quests, friend score
 * loading, and ads, all through the Player's output and PlayerPrefs. Most tests reuse
 * ShopTests.Seeded. Two write only PRIVACY_OK, so the control-choice prompt still comes up and
 * ChoiceButtons answers it. Where a test plays twice in one session, the second run sees what the
 * first saved.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SocialTests
{
	[Fact]
	public void FacebookLoginIsAnnouncedToTheMenu()
	{
		var s = ShopTests.Seeded();
		// facebookLike is tapped once before login and once after.
		string run = s.Play("tap facebookLike", "call FacebookLogin", "wait 0.3", "tap facebookLike", "tap facebook");
		string[] lines = run.Split('\n').Select(l => l.Trim()).ToArray();
		// The missing-button message must appear exactly once, from the tap made before login.
		Assert.Single(lines, "no active object facebookLike");
		Assert.Contains("no active object facebook", lines);
		Assert.Equal("1", s.Pref("FacebookAutoConnect"));
	}

	[Fact]
	public void PlayGamesKeepsScoresAndAchievementsAndPaysAnAcceptedQuest()
	{
		var s = new Session();
		File.WriteAllText(Path.Combine(s.Data, "PlayerPrefs.json"), "{\"PRIVACY_OK\":1}");
		// The first run accepts the quest and finishes a level.
		string run = s.Play("wait 1", "call ShowQuests", "screen", "call Ok", "call Play", "call ChoiceButtons", "wait 1.5",
			"enter Start", "enter First", "enter Second", "enter Third", "wait 0.5", "enter Finish", "wait 5");
		Assert.Equal("1", s.Pref("HasEverLoggedInGameNetwork"));
		// The quest popup is the first screen of the run.
		Assert.Contains("title: Quest accepted\n  text: You have accepted the quest \"Star collector\" Good luck!", ShopTests.Screens(run)[0]);
		Assert.Contains("achievement unlocked achievement_complete_level", run);

		// The second run reads the balance before the quest popup and again after dismissing it.
		run = s.Play("wait 1", "screen", "call ShowQuests", "screen", "call Ok", "screen", "call ShowLeaderBoard", "call PlayServiceAchievements",
			"call ShowPackages", "tap Norway", "call Apply", "tap item(Clone)#1", "wait 0.5", "call Skip", "wait 2", "enter Start", "wait 0.5", "enter Finish", "wait 1");
		string[] screens = ShopTests.Screens(run);
		Assert.Contains("title: Quest complete!", screens[1]);
		// The completed quest must add exactly 300 between screens[0] and screens[2].
		Assert.Equal(int.Parse(RaceTests.Label(screens[0], "moneys")) + 300, int.Parse(RaceTests.Label(screens[2], "moneys")));
		// The score must start with a nonzero digit.
		Assert.Matches("leaderboard YOUR_LEADERBOARD_ID: LocalPlayer [1-9]", run);
		Assert.Matches("achievements unlocked: .*achievement_complete_level.*achievement_reach_top_100", run);
		// An achievement unlocked in the first run is not announced again.
		Assert.DoesNotContain("achievement unlocked achievement_complete_level", run);
	}

	[Fact]
	public void FriendsAreFetchedOnceAndReusedThoughAnInviteComesMeanwhile()
	{
		var s = ShopTests.Seeded();
		string run = s.Play("call FacebookLogin", "wait 0.3", "call Play", "tap Forest", "call Apply", "tap item(Clone)", "wait 1",
			"call LoadFriendsScores", "call Invite", "wait 1", "call LoadNearScores", "wait 1", "call LoadFriendsScores", "wait 1");
		// Exactly four score-load completions are expected across the loads in this run.
		Assert.Equal(4, Regex.Matches(run, "OnLoadScoresComplete").Count);
	}

	[Fact]
	public void AchievementsUnlockByTheirListsRules()
	{
		var s = ShopTests.Seeded(",\"Level_1_1Passed\":1");
		string run = s.Play("call FacebookLogin", "wait 0.3", "call Invite", "wait 0.3", "call PlayServiceAchievements");
		Assert.DoesNotContain("achievement unlocked achievement_complete_level", run);
		// Takes the text after the first "achievements unlocked: " up to the end of that line.
		// Sorting makes the comparison ignore order.
		string list = run.Split("achievements unlocked: ")[1].Split('\n')[0];
		Assert.Equal(new[] { "achievement_complete_level", "achievement_connect_facebook", "achievement_invite_friend" }, list.Trim().Split(", ").OrderBy(x => x));
	}

	[Fact]
	public void AdsFallBackWhenNothingFillsAndTheHouseAdCountsItsShows()
	{
		var s = new Session();
		File.WriteAllText(Path.Combine(s.Data, "PlayerPrefs.json"), "{\"PRIVACY_OK\":1}");
		const string key = "ADS_LOCATIONhttp://gamefiles.example/Android/TX3/7_4/GALVETIA_AD/TX3.txt";
		// The lines are a wait, a Close tap, then five pause/resume pairs, twelve lines in all.
		string run = s.Play(new[] { "wait 1.5", "tap Close" }.Concat(Enumerable.Repeat(new[] { "pause", "pause off" }, 5).SelectMany(x => x)).ToArray());
		// One house-ad show is counted after the first run.
		Assert.Equal("1", s.Pref(key));
		Assert.Contains("createBanner SmartBanner BottomCenter: no fill", run);
		Assert.Contains("showDefaultAd startapp", run);
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.hillmoto", s.Play("wait 1.5", "tap Download"));
		// The second run raises the count to 3.
		Assert.Equal("3", s.Pref(key));
		// On the third run the Download button is no longer shown.
		Assert.Contains("no active object Download", s.Play("wait 1", "tap Download", "call Play", "call ChoiceButtons", "wait 1.5"));
		Assert.Equal("1|2|3", s.Pref("ads_ids"));
	}
}
