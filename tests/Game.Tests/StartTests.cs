using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchShowsPrivacyThenMenuOnceAccepted()
	{
		var s = new Session();
		string run = s.Play("call PrivacyShow", "call LicenseShow", "screen");
		Assert.Contains("panel: UIPrivacy", run);
		Assert.Contains("[OpenURL] http://www.studio.example/privacy", run);
		Assert.Contains("[OpenURL] http://www.studio.example/license", run);
		// This counts the one launch so far.
		Assert.Equal("1", s.Pref("TotalLaunches"));
		Assert.Equal(new[] { "1", "1", "1" }, new[] { s.Pref("largeButtons"), s.Pref("useAccelerometer"), s.Pref("parse_is_first_launch") });
		Assert.Equal("android", s.Pref("parse_platform"));
		Assert.Equal("1", s.Pref("HasEverLoggedInGameNetwork")); // signed in to Play Games: +200

		// Accepting privacy keeps the 200 starting coins.
		Assert.Contains("moneys: 200", s.Play("call OK", "screen"));
		Assert.Equal("1", s.Pref("PRIVACY_OK"));

		Assert.Contains("panel: UIMenu", s.Play("screen"));
		// Three runs make three launches.
		Assert.Equal("3", s.Pref("TotalLaunches"));
	}

	[Fact]
	public void LaunchPromptsComeInTheirOrderAndEachGoesAway()
	{
		// Offline, no server answer can change the prompt flags seeded below.
		var s = new Session { Online = false };
		Given.Pref(s, "is_summer_sale", 1);
		Given.Pref(s, "shouldShowUpdate", 1);
		Assert.Contains("panel: UIPrivacy", s.Play("screen", "call OK"));
		// Set after privacy is accepted, so the quest prompt comes up on the next launch.
		Given.Pref(s, "is_new_quest", 1);
		Assert.Contains("panel: UIQuest", s.Play("screen", "call NotNow"));
		Assert.Contains("panel: UISummerSale", s.Play("screen", "call Accept"));
		string run = s.Play("screen", "call UpdateNow", "screen"); // launch 4 would ask to rate, but the update comes first
		Assert.Contains("panel: UIUpdate", run);
		Assert.Contains("[OpenURL] market://details?id=com.example.tx3", run);
		Assert.Contains("panel: UIMenu", s.Play("screen"));
		Assert.Equal("1", s.Pref("MADE_UPDATE"));
	}

	[Fact]
	public void RateYoutubeAndPlusOneRewardOnce()
	{
		var s = new Session { Online = false };
		s.Play("call OK");
		Given.Pref(s, "launchCount", 3);
		// With launchCount at 3 the rate prompt comes up, and AskMeLater resets the count to 0.
		Assert.Contains("panel: UIRate", s.Play("screen", "call AskMeLater"));
		Assert.Equal("0", s.Pref("launchCount"));
		Given.Pref(s, "launchCount", 9);
		string run = s.Play("screen", "call RateNow", "screen", "call RateNow", "call SubscribeYoutube", "call SubscribeYoutube", "screen",
			"call GPlusOne", "call GPlusOne", "screen");
		Assert.Contains("panel: UIRate", run);
		// Three balance lines are printed, 200→400→600→1400. The first RateNow pays 200 and the
		// first subscribe pays 200. The two plus-ones add 800. No repeated call adds anything.
		Assert.Equal(new[] { "moneys: 400", "moneys: 600", "moneys: 1400" }, run.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("moneys:")).ToArray());
		Assert.Equal(new[] { "1", "1", "1" }, new[] { s.Pref("HasEverRated"), s.Pref("HasEverSubscribedYoutube"), s.Pref("HasEverGPlusOne") });
	}

	[Fact]
	public void MainMenuShowsCoinsNotificationsAndEveryButtonReachesItsPanel()
	{
		var s = new Session();
		s.Play("call OK");
		// The first posted score is this player's own, with time 100.
		Given.Post(s, "scores/put", "user_id=GP:LocalPlayer&level_id=Level_1_1&time=100&user_name=Me");
		// The two rival scores carry opponent_id and beat the 100 time. They are expected to give
		// NotificationsCount 2.
		Given.Post(s, "scores/put", "user_id=R1&level_id=Level_1_1&time=90&user_name=R1&opponent_id=1");
		Given.Post(s, "scores/put", "user_id=R2&level_id=Level_1_1&time=80&user_name=R2&opponent_id=1");
		var lines = new[] { "wait 2.5", "screen" }.ToList();
		var panels = new[] { ("GetMoreCoins", "UIInapp"), ("Upgrade", "UICustomize"), ("UpgradeBike", "UIBikeCustomize"), ("ShowScores", "UIScores"),
			("ShowUpgrade", "UIUpgrade"), ("GMGOpen", "UILinks"), ("GoogleFeature", "UIPackageUnlock"), ("Video", "UINoVideo") };
		// The no-video panel is closed with OK, not Back.
		foreach (var (button, _) in panels) lines.AddRange(new[] { "call " + button, "screen", button == "Video" ? "call OK" : "call Back", "screen" });
		lines.AddRange(new[] { "tap Options", "screen", "tap Back", "screen", "call ShowNotifications", "screen", "tap Back", "screen",
			"call Play", "screen", "call LoadMainMenu", "wait 0.5", "call ShowExitDialog", "wait 0.5", "screen" });
		string run = s.Play(lines.ToArray());
		Assert.Contains("moneys: 200", run);
		Assert.Contains("NotificationsCount: 2", run);
		// Only unindented "panel: " lines count, and their order is kept.
		var shown = run.Split('\n').Where(l => l.StartsWith("panel: ")).Select(l => l.Substring(7).Trim());
		// Builds UIMenu, then each panel followed by UIMenu, with Options added last.
		var expected = new[] { "UIMenu" }.Concat(panels.Append(("Options", "UIOptions")).SelectMany(p => new[] { p.Item2, "UIMenu" }));
		Assert.Equal(expected.Concat(new[] { "UINotifications", "UIMenu", "UIDefaultControlChoice" }), shown); // the exit button quits before the last screen
	}

	[Fact]
	public void OptionsSwitchesClearProgressAndAccountButtons()
	{
		var s = new Session();
		// Options starts with all three switches as the first launch saved them, and each tap
		// flips one.
		s.Play("call OK", "tap Options", "tap accel", "tap largeButtons", "tap transparentShadow", "tap Back", "call FacebookLogin", "wait 0.5");
		Assert.Equal("1", s.Pref("FacebookAutoConnect"));
		Given.Pref(s, "HasDefaultControlChoised", 1);
		string run = s.Play("tap Options", "call Support", "call RestorePurchases", "call ClearAllData", "screen", "call No", "screen", "call FacebookLogout");
		Assert.Contains("[OpenURL] http://www.example.com/support", run);
		// The restore event must come after the RestorePurchases command, not earlier in the run.
		Assert.Contains("queryInventorySucceededEvent", run.Substring(run.IndexOf("> call RestorePurchases")));
		Assert.Contains("text: All your level progress will be lost. Are you sure?", run);
		Assert.Contains("FacebookAndroid: logged out", run);
		// Accelerometer and large buttons were flipped from 1 to 0, and transparentShadow to 1.
		// The control choice was seeded, and logout clears FacebookAutoConnect.
		Assert.Equal(new[] { "0", "0", "1", "1", "0" }, new[] { s.Pref("useAccelerometer"), s.Pref("largeButtons"), s.Pref("transparentShadow"),
			s.Pref("HasDefaultControlChoised"), s.Pref("FacebookAutoConnect") });

		run = s.Play("tap Options", "tap accel", "call ClearAllData", "call Yes", "screen", "call Ok", "screen", "tap Back", "call Play", "screen");
		Assert.Contains("text: Your progress has been cleared.", run);
		Assert.Contains("panel: UIDefaultControlChoice", run); // the control choice is asked again
		// Accel, tapped again, is back at 1. The cleared data also drops the control-choice flag.
		Assert.Equal(new[] { "1", "0" }, new[] { s.Pref("useAccelerometer"), s.Pref("HasDefaultControlChoised") });
	}

	[Fact]
	public void PanelsShowTheirTextsInTheDeviceLanguage()
	{
		var s = new Session();
		s.Play("call OK");
		string run = s.Play("call ShowScores", "wait 0.5", "screen", "call Back", "call GoogleFeature", "screen", "call Back",
			"tap Options", "call ClearAllData", "screen");
		// Going offline makes the login show the no-connection message.
		s.Online = false;
		run += s.Play("call FacebookLogin", "wait 0.3", "screen");
		foreach (string text in new[] { "Header: World scores", "title: Unlock world", "title: Clear progress",
			"text: No internet connection. Please check your connection and try again." })
			Assert.Contains(text, run);
		var keys = Enum.GetNames(typeof(LocalizatorStrings));
		// No indented "name: value" line may show a bare LocalizatorStrings key name as its value.
		// Such a value would mean an untranslated text.
		Assert.DoesNotContain(run.Split('\n').Where(l => l.StartsWith("  ") && l.Contains(": ")), l => keys.Contains(l.Substring(l.IndexOf(": ") + 2).Trim()));
	}
}

/// <summary>State set up as an earlier run of the game, the studio or another player would have left it.</summary>
static class Given
{
	/// <summary>
	/// One client is shared by every Config and Post call.
	/// </summary>
	static readonly HttpClient http = new HttpClient();

	/// <summary>A PlayerPrefs value, as an earlier run of the game would have saved it.</summary>
	public static void Pref(Session s, string key, object value)
	{
		string file = Path.Combine(s.Data, "PlayerPrefs.json");
		// The existing file is loaded so that keys already saved are kept.
		JsonObject prefs = File.Exists(file) ? System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
		// An int becomes a JSON number and a string a JSON string, matching what the game reads
		// back.
		prefs[key] = JsonSerializer.SerializeToNode(value);
		File.WriteAllText(file, prefs.ToJsonString());
	}

	/// <summary>The text the studio uploads for a remote-config file (host/path) on the session's server.</summary>
	public static void Config(Session s, string path, string text)
	{
		http.PutAsync(s.Server + "/" + path, new StringContent(text)).Result.EnsureSuccessStatusCode();
	}

	/// <summary>A form posted to the game API, as another player's game would post it.</summary>
	public static void Post(Session s, string call, string form)
	{
		http.PostAsync(s.Server + "/api-tx3.game-backend.example/" + call, new StringContent(form, null, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
	}
}
