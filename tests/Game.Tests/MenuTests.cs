using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Opens the Norway package and its first level entry, then waits half a second for the level
	/// to load; several tests append a duel choice such as Alone or Random after it.
	/// </summary>
	static readonly string[] OpenNorwayLevel1 = { "call ShowPackages", "tap Norway", "call Apply", "tap item(Clone)#1", "wait 0.5" };

	/// <summary>A request to the session's server stand-in, as another player's game would send it (form given: POST).</summary>
	static string Call(Session s, string path, string form = null)
	{
		// Each request uses a new client and is read synchronously through Result; the body comes
		// back whatever the status code, so a failed request yields its error text rather than an
		// exception.
		using (var http = new HttpClient())
		{
			string url = s.Server + "/" + path;
			HttpResponseMessage reply = form == null ? http.GetAsync(url).Result
				: http.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
			return reply.Content.ReadAsStringAsync().Result;
		}
	}

	static string Score(Session s, string user, string level, int time, string more = "")
	{
		// The user id doubles as the name, and points fall as time grows: 5000 - time / 10 with
		// integer division, so time 3000 gives 4700. Time is in hundredths of a second, since 4003
		// shows as 0:40.03 on the opponent screen. Extra fields in more must start with an
		// ampersand.
		return Call(s, "api-tx3.game-backend.example/scores/put", "user_id=" + user + "&user_name=" + user + "&level_id=" + level + "&time=" + time + "&points=" + (5000 - time / 10) + more);
	}

	/// <summary>
	/// Counts the indented lines that carry exactly this label, one per list row; the label is read
	/// as a regular expression.
	/// </summary>
	static int Count(string screen, string label) { return Regex.Matches(screen, "\n  " + label + ": ").Count; }

	[Fact]
	public void FirstPlayAsksForControlsThenPackagesOpenLevelsCoinsUnlockOneAndAMetGoalOpensAnother()
	{
		var s = new Session();
		// The prefs file is written before the first Play, so the game starts with privacy
		// accepted and nothing else stored, which makes it ask for the controls first.
		File.WriteAllText(Path.Combine(s.Data, "PlayerPrefs.json"), "{\"PRIVACY_OK\":1}");
		string[] screens = ShopTests.Screens(s.Play("call ShowPackages", "screen", "call ChoiceButtons", "wait 0.5", "screen"));
		Assert.Contains("panel: UIDefaultControlChoice", screens[0]);
		Assert.Contains("scene: Level_1_1", screens[1]);
		// Choosing the buttons stores useAccelerometer as 0 and loads the first level straight
		// away.
		Assert.Equal("0", s.Pref("useAccelerometer"));

		screens = ShopTests.Screens(s.Play("call ShowPackages", "tap Uluru", "screen", "call Back", "screen", "tap Norway", "screen", "call Apply", "screen",
			"tap item(Clone)#3", "screen", "call Back", "tap item(Clone)#2", "screen", "call Yes", "screen"));
		// The screens follow the script's screen lines: Uluru shows its unlock panel, Back lists
		// four packages, Norway opens the bike screen, Apply lists three levels, the third level
		// offers an unlock, the second asks for 500 coins the player lacks, and Yes leads to the
		// in-app shop.
		Assert.Contains("panel: UIPackageUnlock", screens[0]);
		Assert.Equal(4, Count(screens[1], "title"));
		Assert.Contains("panel: UIBikeCustomize", screens[2]);
		Assert.Contains("panel: UILevels", screens[3]);
		Assert.Equal(3, Count(screens[3], "title"));
		Assert.Contains("panel: UIPackageUnlock", screens[4]);
		Assert.Contains("You need 500 coins", screens[5]);
		Assert.Contains("panel: UIInapp", screens[6]);

		string[] level2 = { "call ShowPackages", "tap Norway", "call Apply", "tap item(Clone)#2", "screen" };
		// GPlusOne runs before the same steps; since 500 coins remain after the 500-coin unlock,
		// it must bring the balance to 1000.
		screens = ShopTests.Screens(s.Play(new[] { "call GPlusOne" }.Concat(level2).Concat(new[] { "call Yes", "screen" }).ToArray()));
		Assert.Contains("Unlock this level for 500 coins?", screens[0]);
		Assert.Contains("panel: UILevelScores", screens[1]);
		Assert.Equal("500", s.Pref("moneys"));

		// Forest 2 is free but locked by its goal, which one race of Norway 1 passes
		string[] forest2 = { "call ShowPackages", "tap Forest", "call Apply", "tap item(Clone)#2", "screen" };
		// Replaying level2 opens the scores at once and leaves the coins at 500, so a bought level
		// is not charged again.
		screens = ShopTests.Screens(s.Play(level2.Concat(forest2).ToArray()));
		Assert.Contains("panel: UILevelScores", screens[0]);
		Assert.Equal("500", s.Pref("moneys"));
		Assert.Contains("title: Locked\n  text: Unlocks when you reach a total score of 5000", screens[1]);
		// One race of Norway 1 alone from Start to Finish, then a wait for the results; the coins
		// are read afterwards, so the unchanged balance below shows that opening Forest 2 by its
		// goal costs nothing.
		s.Play(OpenNorwayLevel1.Concat(new[] { "call Alone", "wait 0.5", "enter Start", "enter Finish", "wait 4.5" }).ToArray());
		string coins = s.Pref("moneys");
		screens = ShopTests.Screens(s.Play(forest2));
		Assert.Contains("panel: UILevelScores", screens[0]);
		Assert.Equal(coins, s.Pref("moneys"));
	}

	[Fact]
	public void OpponentScreenListsNearGlobalAndFriendsAndEveryChoiceLoadsTheLevel()
	{
		var s = ShopTests.Seeded();
		// Twelve runners r01 to r12 with times 2100 to 3200, i = 1 giving 2100, so r01 is the
		// fastest.
		for (int i = 1; i <= 12; i++) Score(s, "r" + i.ToString("00"), "Level_1_1", 2000 + 100 * i);
		// The friend's id comes from a graph.facebook.com me request made with friend-token, taken
		// as the digits of its id field.
		string friend = Regex.Match(Call(s, "graph.facebook.com/v2.2/me?access_token=friend-token"), "\"id\":\"(\\d+)\"").Groups[1].Value;
		Score(s, friend, "Level_1_1", 4003);
		string run = s.Play(OpenNorwayLevel1.Concat(new[] { "screen", "call LoadWorldScores", "wait 0.5", "screen", "tap fight#2", "wait 1", "screen" }).ToArray());
		string[] screens = ShopTests.Screens(run);
		// The near list shows ten rows without r01, while the world list shows all thirteen: the
		// twelve runners and the friend, whose 4003 reads 0:40.03.
		Assert.Equal(10, Count(screens[0], "userName"));
		Assert.DoesNotContain("userName: r01", screens[0]);
		Assert.Contains("time: 0:40.03", screens[0]);
		Assert.Equal(13, Count(screens[1], "userName"));
		Assert.Contains("userName: r01", screens[1]);
		// r01 is first in the world list, so the second fight button starts a duel with r02.
		Assert.Contains("Fight vs r02", run);
		Assert.Contains("scene: Level_1_1", screens[2]);

		string[] back = { "screen", "call ShowPackages", "wait 0.5" };
		// After a Facebook login the friends list is loaded and Random chosen, then the level is
		// opened twice more for Alone and Skip; each back step prints a screen, so the screens
		// after the friends list come one from each choice.
		run = s.Play(new[] { "call FacebookLogin", "wait 1" }.Concat(OpenNorwayLevel1).Concat(new[] { "call LoadFriendsScores", "wait 1", "screen", "call Random", "wait 1" })
			.Concat(back).Concat(OpenNorwayLevel1).Concat(new[] { "call Alone", "wait 1" }).Concat(back).Concat(OpenNorwayLevel1).Concat(new[] { "call Skip", "wait 1", "screen" }).ToArray());
		screens = ShopTests.Screens(run);
		Assert.Equal(1, Count(screens[0], "userName"));
		Assert.Contains("userName: " + friend, screens[0]);
		Assert.Contains("Random fight", run);
		Assert.All(screens.Skip(1), x => Assert.Contains("scene: Level_1_1", x));
		Assert.Equal(3, screens.Length - 1);

		s = ShopTests.Seeded();
		// Offline, opening the level still reaches the level scene.
		s.Online = false;
		Assert.Contains("scene: Level_1_1", ShopTests.Screens(s.Play(OpenNorwayLevel1.Concat(new[] { "wait 0.5", "screen" }).ToArray()))[0]);
	}

	[Fact]
	public void LeaderboardListsWorldAndFriendsStatisticsAndOfflineOnlyMine()
	{
		// Race and duel totals are seeded as a JSON fragment that begins with a comma.
		var s = ShopTests.Seeded(",\"TotalRaces\":5,\"Duels\":3,\"DuelsWon\":1");
		string friend = Regex.Match(Call(s, "graph.facebook.com/v2.2/me?access_token=friend-token"), "\"id\":\"(\\d+)\"").Groups[1].Value;
		Score(s, friend, "Level_1_1", 4000);
		Score(s, "r01", "Level_1_1", 3000);
		Score(s, "r01", "Level_1_2", 3000);
		string[] screens = ShopTests.Screens(s.Play("call FacebookLogin", "wait 1", "call ShowScores", "wait 0.5", "screen",
			"call LoadFriendsScores", "wait 1", "screen", "call Statistics", "screen", "tap back", "screen"));
		Assert.Contains("Header: World scores", screens[0]);
		// r01 has 4700 points on each of two levels from Score, 9,400 in all, which ranks it
		// first.
		Assert.Matches("userName: r01\\s+score: 9,400\\s+position: 1\\.", screens[0]);
		Assert.Contains("userName: " + friend, screens[0]);
		Assert.Contains("Header: Friends' scores", screens[1]);
		Assert.Contains("userName: " + friend, screens[1]);
		// The friends list holds the friend only and offers an invite entry.
		Assert.DoesNotContain("r01", screens[1]);
		Assert.Contains("inviteSource(Clone)", screens[1]);
		// DuelsLost is not seeded: its 2 is Duels 3 less DuelsWon 1; TotalScores is 0 as the local
		// player has put no scores.
		Assert.True(new[] { "TotalScores: 0", "TotalRace: 5", "Duels: 3", "DuelsWon: 1", "DuelsLost: 2" }.All(screens[2].Contains));
		Assert.Contains("panel: UIScores", screens[3]);

		s = ShopTests.Seeded();
		s.Online = false;
		// Offline the board shows only the player's own row and an offline notice.
		string offline = ShopTests.Screens(s.Play("call ShowScores", "wait 0.3", "screen"))[0];
		Assert.Contains("userName: Your score", offline);
		Assert.Contains("You are offline", offline);
	}

	[Fact]
	public void NotificationsListBeatenScoresRaceAgainDeleteAndAreConfirmed()
	{
		var s = ShopTests.Seeded();
		Score(s, "GP:LocalPlayer", "Level_1_1", 3000);
		Score(s, "GP:LocalPlayer", "Level_1_2", 3000);
		// opponent_id 1 and 2 point at the first and second scores put above, which is why Carol's
		// notice names Norway 1 and that of Dave|Pro names Norway 2.
		Score(s, "Carol", "Level_1_1", 2000, "&opponent_id=1");
		Score(s, "Dave|Pro", "Level_1_2", 2500, "&opponent_id=2");
		// The first wait lets the notifications arrive; RemoveButton#2 removes Carol's entry,
		// listed second, and PlayButton on the one left loads Norway 2.
		string[] screens = ShopTests.Screens(s.Play("wait 2.5", "screen", "call ShowNotifications", "screen", "tap RemoveButton#2", "screen", "tap PlayButton", "wait 1", "screen"));
		Assert.Contains("NotificationsCount: 2", screens[0]);
		Assert.Contains("Dave|Pro beat your time on Norway 2!\n  Text: Carol beat your time on Norway 1!", screens[1]);
		Assert.DoesNotContain("Carol", screens[2]);
		Assert.Contains("Dave|Pro beat your time", screens[2]);
		Assert.Contains("scene: Level_1_2", screens[3]);
		// Once shown, the notifications are cleared on the server as well.
		Assert.Contains("\"result\":[]", Call(s, "api-tx3.game-backend.example/notifications/list?user_id=GP:LocalPlayer"));

		screens = ShopTests.Screens(s.Play("wait 2.5", "screen", "call ShowNotifications", "screen"));
		Assert.DoesNotContain("NotificationsCount", screens[0]); // they were read before the restart, and stay read
		// Only one notice remains listed; the deleted one stays gone after the restart.
		Assert.Equal(1, Count(screens[1], "Text"));
	}

	[Fact]
	public void ProfileMigratesOldKeysSyncsWithTheCloudAndIsKeptBetweenRuns()
	{
		// Prefs in the old layout: coins, races, a bought helmet and bike, Level_1_1 results and
		// bought flags, which the game moves into the UP_ keys on start.
		var s = ShopTests.Seeded(",\"moneys\":3000,\"TotalRaces\":4,\"IsBoughtHelmet_2\":1,\"BikePurchasedBike3\":1,\"Level_1_1Passed\":1,\"Level_1_1BestTime\":31.5,"
			+ "\"Level_1_1BestPoints\":777,\"Level_1_1Stars\":5,\"Level_1_2Unlocked\":1,\"norwayPassedLevel\":1,\"UnlockUluruIsBought\":1,\"Coins1IsBought\":1");
		string[] screens = ShopTests.Screens(s.Play("call ShowPackages", "screen", "tap Uluru", "screen", "call ShowPackages", "tap Norway", "screen"));
		Assert.Contains("scores: 777", screens[0]);
		Assert.Contains("panel: UILevels", screens[1]);
		// Level 1 keeps its old best of 31.5 seconds and 777 points.
		Assert.Matches("title: 1\\s+time: 31.50\\s+points: 777", screens[2]);
		Assert.Equal("Helmet_2|Bike3", s.Pref("UP_Items"));
		Assert.Equal("coins1|tx3package5", s.Pref("UP_Purchases"));
		// The old bought flags become the purchase names coins1 and tx3package5, and norway keeps
		// its passed level in UP_Packages.
		Assert.Contains("[\"norway\",1]", s.Pref("UP_Packages"));

		const string api = "api-tx3.game-backend.example/users/";
		Call(s, api + "profile_get?user_id=100000000000001&access_token=local-token");
		// The cloud profile now holds 5000 coins, 2 races, Gloves_2 and a Level_1_2 entry whose
		// 3500 shows as 35.00 seconds with 600 points; the levels list is URL-escaped JSON.
		Call(s, api + "profile_set", "access_token=local-token&coins=5000&races=2&items=Gloves_2&levels=" + System.Uri.EscapeDataString("[\"Level_1_2\",true,3500,600,1,false]"));
		screens = ShopTests.Screens(s.Play("call FacebookLogin", "wait 1", "call ShowSync", "screen", "wait 3", "screen"));
		Assert.Contains("panel: UIProfileSync", screens[0]);
		// After the sync the cloud's 5000 coins replace the local 3000, while the cloud takes the
		// local 4 races and both item lists joined.
		Assert.Contains("moneys: 5000", screens[1]);
		string cloud = Call(s, api + "profile_get?user_id=100000000000001&access_token=local-token");
		Assert.Contains("\"races\":4", cloud);
		Assert.Contains("Helmet_2|Bike3|Gloves_2", cloud);

		// A new run keeps the synced coins and the level taken from the cloud.
		screens = ShopTests.Screens(s.Play("screen", "call ShowPackages", "tap Norway", "screen"));
		Assert.Contains("moneys: 5000", screens[0]);
		Assert.Matches("title: 2\\s+time: 35.00\\s+points: 600", screens[1]);
	}
}
