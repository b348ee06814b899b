using System;
using Xunit;

public class SwitchesTests
{
	/// <summary>
	/// The two prefixes differ only in host, and each switch file is looked up under one of them.
	/// </summary>
	const string Studio = "gamefiles.studio.example/Android/TX3/7_4/", Files = "gamefiles.example/Android/TX3/7_4/";

	[Fact]
	public void CountryFromTheGeoLookupPicksEachSwitchsCountryAnswer()
	{
		var s = new Session { Online = false };
		Given.Pref(s, "HasEverRated", 1); // no rate prompt on launch 4
		s.Play("call OK");
		// Offline, the lookup cannot run and the code XX is saved.
		Assert.Equal("XX", s.Pref("CountryCode"));
		s.Online = true;
		s.Play("wait 1");
		Assert.Equal("US", s.Pref("CountryCode"));

		// Answers are "country+value" pairs joined by '*'.
		Given.Config(s, Studio + "PRICE_CHANGES/TX3.txt", "US+LOW*ALL+HIGH");
		Assert.Contains("labelDesc: For just $4.99 you get:", s.Play("wait 1", "call GoogleFeature", "screen"));
		// The US answer here is LOW, so IS_HIGH is saved as 0.
		Assert.Equal("0", s.Pref("IS_HIGH"));
		Given.Config(s, Studio + "GOOGLE_FEATURE/TX3.txt", "DE+FALSE*US+TRUE");
		// US answers TRUE, so the discounted text is shown.
		Assert.Contains("labelDesc: For just $0.99 instead of $4.99", s.Play("wait 1", "call GoogleFeature", "screen"));

		s.Online = false; // the last answers stay
		Assert.Contains("labelDesc: For just $0.99 instead of $4.99", s.Play("wait 0.3", "call GoogleFeature", "screen"));
		Assert.Equal("US", s.Pref("CountryCode"));
	}

	[Fact]
	public void UpdateQuestSaleAndParseSwitchesFollowTheServer()
	{
		var s = new Session();
		foreach (string file in new[] { Files + "UPDATE/TX3.txt", Studio + "QUEST/TX3.txt", Studio + "SUMMER/TX3.txt", Studio + "PARSE/TX3.txt" })
			Given.Config(s, file, "TRUE");
		s.Play("call OK", "wait 1");
		// The sale flag stays 0 even though its file answered TRUE.
		Assert.Equal(new[] { "1", "1", "0", "1" }, new[] { s.Pref("shouldShowUpdate"), s.Pref("is_new_quest"), s.Pref("is_summer_sale"), s.Pref("is_parse_on") });
		Assert.Contains("panel: UIQuest", s.Play("screen", "call NotNow", "wait 1"));
		Assert.Contains("panel: UIUpdate", s.Play("screen", "call NotNow", "wait 1"));
		// The one update prompt shown so far is counted.
		Assert.Equal("1", s.Pref("TotalUpdateShow"));

		Given.Config(s, Files + "UPDATE/TX3.txt", "FALSE");
		Given.Config(s, Studio + "PARSE/TX3.txt", "FALSE");
		Assert.Contains("panel: UIUpdate", s.Play("screen", "wait 1")); // asked by the last answer
		// The FALSE answers clear both flags, and the show count resets.
		Assert.Equal(new[] { "0", "0", "0" }, new[] { s.Pref("shouldShowUpdate"), s.Pref("TotalUpdateShow"), s.Pref("is_parse_on") });
	}

	[Fact]
	public void AnalyticsTrackPagesClicksOptionsAndSessions()
	{
		var s = new Session();
		Given.Config(s, Studio + "PARSE/TX3.txt", "TRUE");
		string run = s.Play("call OK", "wait 0.5", "tap Options", "tap music", "tap Back", "tap GetMoreCoins", "tap 01 viewSource(Clone)", "pause", "pause off");
		foreach (string call in new[] { "startSession(", "trackPage(\"UIOptions\")", "trackEvent(\"Game mood\", \"layout\", \"Music off\")",
			"trackEvent(\"Click\", \"GetMoreCoins\", \"10,000 coins\")", "trackFlurryEvent(\"GetMoreCoins click 10,000 coins\", \"FB Not Logged\")", "trackEvent(\"IAP Fail\", \"MainMenuShop\"", "endSession()" })
			Assert.Contains("com.example.gai.GaiFacade." + call, run);
		// The first run makes no session save.
		Assert.DoesNotContain("Parse save", run);
		// The pause records when the app went out of focus.
		Assert.NotNull(s.Pref("parse_session_out_of_focus"));

		Given.Pref(s, "parse_session_out_of_focus", DateTime.Now.AddMinutes(-10).ToBinary().ToString()); // away for ten minutes
		Given.Pref(s, "parse_first_level", "Norway 1"); // played in that session
		// No lines means the Player only receives quit, so the run is a bare launch.
		run = s.Play();
		Assert.Contains("Parse save TX3_Session: unique_user_id=", run);
		Assert.Contains("session_id=1,", run);
		Assert.Contains("coins_earned=200,", run);
		Assert.Contains("first_level_played=Norway 1,", run);
		// After the save the session id moves to 2 and the per-session counters reset.
		Assert.Equal(new[] { "2", "0", "" }, new[] { s.Pref("parse_session_id"), s.Pref("parse_coins_earned"), s.Pref("parse_first_level") });
	}

	[Fact]
	public void MusicAndEffectsSwitchesAreKeptBetweenRuns()
	{
		var s = new Session();
		s.Play("call OK", "tap Options", "tap music", "tap effects");
		// Each switch, tapped once, is saved as 1.
		Assert.Equal(new[] { "1", "1" }, new[] { s.Pref("com.prilelor.music"), s.Pref("com.prilelor.sfx") });
		string run = s.Play("tap Options", "tap music");
		// Only music was tapped again, so only it goes back to 0.
		Assert.Equal(new[] { "0", "1" }, new[] { s.Pref("com.prilelor.music"), s.Pref("com.prilelor.sfx") });
		Assert.DoesNotContain("Exception", run);
	}

	[Fact]
	public void TestBuildQuitsWhenTheTimeServiceRefusesOrIsOffline()
	{
		// ProcessStartInfo copies this test process's environment, so every Player started below
		// sees the flag.
		Environment.SetEnvironmentVariable("STANDIN_TEST_BUILD", "1");
		try
		{
			var s = new Session();
			string run = s.Play("wait 5", "screen");
			Assert.Contains("[GUI] Parse answer error, try later!", run);
			// The missing "> screen" echo shows the Player quit before reading that command.
			Assert.DoesNotContain("> screen", run);
			s.Online = false;
			run = s.Play("wait 5", "screen");
			Assert.Contains("[GUI] Internet connection required!", run);
			Assert.DoesNotContain("> screen", run);
		}
		finally
		{
			// Cleared in finally so later Sessions start without the flag.
			Environment.SetEnvironmentVariable("STANDIN_TEST_BUILD", null);
		}
	}
}
