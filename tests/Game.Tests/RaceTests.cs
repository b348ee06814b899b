/*
 * Tests races end to end: each scripted run starts from FirstRace, which picks the controls and
 * loads Level_1_1, then drives the bike by entering trigger names, holding keys and calling panel
 * buttons. Player builds a Session with privacy accepted and the given prefs, and Play puts
 * FirstRace in front of the test's own lines. Checks read screens through ShopTests.Screens and
 * Label, object states through Look, and stored results through s.Pref. Coins, points, stars,
 * ghosts, duels and daily counters are checked against worked formulas and seeded counts, and the
 * hazard test compares each object's look before and after its trigger.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class RaceTests
{
	/// <summary>The first race of a new player: privacy accepted, buttons chosen, the first level loaded.</summary>
	static readonly string[] FirstRace = { "call ShowPackages", "call ChoiceButtons", "wait 0.5" };
	/// <summary>
	/// The player's bike object as the scene names it, used in look lines and position checks.
	/// </summary>
	const string Bike = "Bike1(Clone)";

	static Session Player(params (string key, object value)[] prefs)
	{
		var s = new Session();
		// Privacy is accepted for every player so runs skip that prompt; the extra prefs follow in
		// the order given.
		Given.Pref(s, "PRIVACY_OK", 1);
		foreach (var (key, value) in prefs) Given.Pref(s, key, value);
		return s;
	}

	static string Play(Session s, params string[] lines) { return s.Play(FirstRace.Concat(lines).ToArray()); }

	/// <summary>What the n-th "look name" line of a run printed: its first line and the indented part lines (a frame's log may follow).</summary>
	static string Look(string run, string name, int n = 1)
	{
		// The run echoes each command as a > line, so splitting on the exact look command and
		// skipping n pieces lands on the n-th answer; n = 2 picks the text after the second look
		// of that name. The name is matched literally, not as a pattern.
		string[] lines = run.Split("> look " + name + "\n").Skip(n).First().Split('\n');
		// Keeps the answer's first line and the two-space indented lines after it, stopping at the
		// first other line, such as a frame's log.
		return string.Join("\n", lines.Take(1).Concat(lines.Skip(1).TakeWhile(l => l.StartsWith("  "))));
	}

	/// <summary>
	/// Returns the first value of that label, trimmed, or an empty string when it is absent; a
	/// screen line "  time: 0.00" gives 0.00.
	/// </summary>
	internal static string Label(string screen, string label) { return Regex.Match(screen, "\n  " + label + ": (.*)").Groups[1].Value.Trim(); }

	[Fact]
	public async Task RaceFromStartGateToFinishShowsResultsKeepsTheBestAndReportsScoreAndGhost()
	{
		// Yesterday's day of year makes this run a new day for the daily counters; on the first of
		// January it gives 365 or 366, still unlike today's.
		int yesterday = System.DateTime.Now.AddDays(-1).DayOfYear;
		// With the daily counts at 3, the first start and finish of the day report 4.
		Session s = Player(("StartLevelPrevOneDayCountDay", yesterday), ("FinishLevelPrevOneDayCountDay", yesterday), ("StartOneDayCount", 3), ("FinishOneDayCount", 3));
		// Holding throttle and tilt for 0.2 s sets the rear wheel motor and the body torque before
		// the race starts; the second race, after Restart and Alone, is slower, and Next then
		// shows the next level's scores.
		string run = Play(s, "screen", "hold throttle", "hold tiltLeft", "wait 0.2", "look " + Bike, "enter Start", "release throttle", "release tiltLeft",
			"enter Checkpoint1", "enter First", "enter Second", "enter Checkpoint2", "enter Third", "wait 1.2", "screen", "look progress", "enter Finish", "wait 4.2", "screen",
			// a slower run keeps the best time and ghost; Next offers the next level's opponents
			"call Restart", "wait 0.2", "call Alone", "wait 0.5", "enter Start", "wait 2", "enter Finish", "wait 0.2", "call Next", "wait 0.2", "screen");
		string[] screens = ShopTests.Screens(run);
		Assert.Contains("panel: UIGame", screens[0]);
		Assert.Equal("0.00", Label(screens[0], "time"));
		Assert.Matches(@"RearWheel at .*, motor 40", Look(run, Bike));
		Assert.Contains("torque (30.0, 0.0, 0.0)", Look(run, Bike));
		Assert.Contains("trackEvent(\"Event\", \"Start\", \"Norway 1\", 0)", run);
		Assert.Contains("trackEvent(\"Event\", \"FinishStar\", \"Norway 1\", 3)", run);
		// The run passes Start twice and Finish twice, yet each count is sent once.
		Assert.Equal(new[] { "Start Count\", 4)", "Finish Count\", 4)" }, Regex.Matches(run, "(Start|Finish) Count\", \\d+\\)").Select(m => m.Value)); // daily counts, once on a new day
		Assert.True(float.Parse(Label(screens[1], "time")) > 1f);
		// Three stars were passed, First, Second and Third, so 3 × 36 = 108.
		Assert.Equal("108", Label(screens[1], "coinLabel")); // each new star pays 12 x 3 on the first level
		// Progress positions are fractions of 100: 250 / 300 gives 83.3, and the 66.7 of
		// checkpoint2 matches 200 of 300.
		Assert.Contains("player at (83.3, 0.0, 0.0)", Look(run, "progress")); // the third star lies at 250 of 300
		Assert.Contains("checkpoint2 at (66.7, 0.0, 0.0)", Look(run, "progress"));
		// Racing alone, no opponent mark appears.
		Assert.DoesNotContain("opponent", Look(run, "progress"));

		Assert.Contains("panel: UIFinish", screens[2]);
		Assert.Equal("Rank #1", Label(screens[2], "rank"));
		int coins = int.Parse(Label(screens[2], "coins"));
		Assert.True(coins > 108);
		string[] best = s.Pref("UP_Levels").Trim('[', ']').Split(',');
		// UP_Levels keeps the first run's best: name, true, a time in hundredths, points without
		// grouping commas, 7 and true; the time is left out here and checked on the next line.
		Assert.Equal(new[] { "\"Level_1_1\"", "true", Label(screens[2], "points").Replace(",", ""), "7", "true" }, best.Take(2).Concat(best.Skip(3)));
		// Hundredths back to seconds, within 0.011 of the shown time, so 1534 matches 15.34.
		Assert.InRange(int.Parse(best[2]) / 100f - float.Parse(Label(screens[2], "time")), -0.011f, 0.011f);
		// Two races in this test, the first and the slower repeat.
		Assert.Equal("2", s.Pref("TotalRaces"));
		string shadow = s.Pref("Level_1_1Shadow");
		Assert.False(string.IsNullOrEmpty(shadow));
		// The first score on the server carries the same ghost as the local Level_1_1Shadow pref.
		using (var http = new HttpClient())
		using (JsonDocument reply = JsonDocument.Parse(await http.GetStringAsync(s.Server + "/api.example/scores/get?id=1")))
			Assert.Equal(shadow, reply.RootElement.GetProperty("result").GetProperty("shadow").GetString());
		Assert.True(int.Parse(s.Pref("moneys")) > 200 + coins);
		Assert.Contains("panel: UILevelScores", screens[3]);
	}

	[Fact]
	public void CoinsPayTheStarsAndTheTimeAndASlowRunScoresBelowTheCap()
	{
		Session s = Player();
		string screen = ShopTests.Screens(Play(s, "enter Start", "enter First", "wait 34", "enter Finish", "wait 4.5", "screen"))[0];
		float t = float.Parse(Label(screen, "time"));
		// With t = 35: (300 - 35) / 10 + 30 = 56.5, times 3 is 169.5, truncated to 169, plus 36
		// gives 205; the range of one absorbs rounding.
		int coins = 36 + (int)(((300 - t) / 10 + 30) * 3); // the first star (12 x 3), then the time formula with a clear victory
		Assert.InRange(int.Parse(Label(screen, "coins")), coins - 1, coins + 1);
		// With t = 35: 265 + (1 + 5 × 25)² = 265 + 15876 = 16141; the range of 15 absorbs the
		// rounding of the shown time.
		double points = 300 - t + System.Math.Pow(1 + 5 * (60 - t), 2); // a run faster than 60 s: a squared bonus, under the 20,000 cap
		Assert.InRange(int.Parse(Label(screen, "points").Replace(",", "")), points - 15, points + 15);
	}

	[Fact]
	public void FinishOnAnEvenLaunchOffersAdviceWhoseUnlockIsNotPaidAndLeadsToTheMenu()
	{
		// Seeded at 1, so this launch is an even one.
		Session s = Player(("TotalLaunchesSinceUpdate2", 1));
		string run = Play(s, "enter Start", "enter Finish", "wait 0.2", "call Next", "screen", "call DoAction", "screen", "call BuyAll", "wait 0.2", "screen", "call Ok", "wait 0.5", "screen");
		string[] screens = ShopTests.Screens(run);
		Assert.Contains("panel: UIAdvice", screens[0]);
		Assert.Contains("Unlock any world", screens[0]);
		Assert.Contains("panel: UIPackageUnlock", screens[1]);
		// The purchase fails here, so nothing is unlocked or paid before Ok returns to the menu.
		Assert.Contains("The purchase could not be completed", screens[2]);
		Assert.Contains("panel: UIMenu", screens[3]);
		// Only one session start across the whole run, advice and menu included.
		Assert.Single(Regex.Matches(run, "startSession"));
	}

	[Fact]
	public void GhostsReplayAndOnlyDuelsAgainstOthersAreCounted()
	{
		Session s = Player();
		// Three runs follow the first: the own ghost through Skip, then two random duels against
		// the first run's ghost, won once and lost once.
		string run = Play(s, "enter Start", "wait 0.3", "enter Checkpoint1", "wait 0.3", "enter Checkpoint2", "wait 0.3", "enter Finish", "wait 0.2",
			// my own best ghost: replayed, but no duel
			"call Restart", "wait 0.3", "call Skip", "wait 0.5", "enter Start", "wait 0.6", "look Shadow", "look progress", "enter Finish", "wait 0.2", "screen",
			// a random opponent's ghost from the server (here my first run): won, then restarted and lost
			"call Restart", "wait 0.3", "call Random", "wait 0.5", "enter Start", "enter Finish", "wait 0.2", "screen",
			"call Restart", "wait 0.5", "enter Start", "wait 2.5", "enter Finish", "wait 0.2", "screen");
		string[] screens = ShopTests.Screens(run);
		// During the replay the ghost is part way along the track, its z between 1 and 299 at x =
		// -1.
		Assert.InRange(float.Parse(Regex.Match(Look(run, "Shadow"), @"Shadow at \(-1\.0, 0\.0, ([\d.]+)\)").Groups[1].Value), 1f, 299f);
		Assert.Contains("opponent at (", Look(run, "progress"));
		Assert.Equal("Finish", Label(screens[0], "rank"));
		Assert.Equal("You win!", Label(screens[1], "rank"));
		Assert.Equal("You lose!", Label(screens[2], "rank"));
		// Four races in all, but only the two random duels count as duels; the Skip race against
		// the own ghost does not.
		Assert.Equal("4", s.Pref("TotalRaces"));
		Assert.Equal("2", s.Pref("Duels"));
		Assert.Equal("1", s.Pref("DuelsWon"));
	}

	[Fact]
	public void RandomDuelOnALevelWithNoGhostEndsOnTheResultsAsARaceAlone()
	{
		Session s = Player(("HasDefaultControlChoised", 1));
		// Runs without FirstRace, as the stored control choice skips that prompt; a new player has
		// no ghost on the level, so Random ends as a race alone.
		string run = s.Play("call ShowPackages", "tap Norway", "call Apply", "tap item(Clone)#1", "wait 0.5", "call Random", "wait 0.5", "enter Start", "enter Finish", "wait 0.2", "screen");
		Assert.Contains("panel: UIFinish", ShopTests.Screens(run)[0]);
		Assert.Equal("0", s.Pref("Duels"));
	}

	[Fact]
	public void CrashShowsFailPanelWhoseRestartContinuesFromTheCheckpointWithoutAClearVictory()
	{
		Session s = Player();
		// A mine after Checkpoint1 ends in the fail panel; Restart resumes there with the bike at
		// z = 100, keeping the time and the 36 coins of the first star. Water fails again, then a
		// finish is recorded without a clear victory; after Alone, StartOver resets time and
		// coins, and Exit leads to the packages.
		string run = Play(s, "enter Start", "enter First", "enter Checkpoint1", "wait 0.3", "enter Mine", "wait 0.1", "look explosionSource(Clone)#2", "screen", "call Restart", "wait 0.5", "screen",
			"look " + Bike, "enter Water", "wait 0.1", "screen", "call Restart", "wait 0.5", "enter Finish", "wait 0.2",
			"call Restart", "wait 0.2", "call Alone", "wait 0.5", "enter Start", "enter Checkpoint1", "enter Mine", "wait 0.1", "call StartOver", "wait 0.5", "screen",
			"enter Start", "enter Mine", "wait 0.1", "call Exit", "wait 1", "screen");
		string[] screens = ShopTests.Screens(run);
		Assert.Contains("panel: UIFail", screens[0]);
		Assert.Equal("no active object explosionSource(Clone)#2", Look(run, "explosionSource(Clone)#2")); // one explosion, though every collider of the bike enters
		Assert.Contains("panel: UIGame", screens[1]);
		Assert.Equal("36", Label(screens[1], "coinLabel"));
		Assert.True(float.Parse(Label(screens[1], "time")) >= 0.3f);
		Assert.Contains(Bike + " at (0.0, 0.0, 100.0)", Look(run, Bike));
		Assert.Contains("panel: UIFail", screens[2]);
		// The level entry ends in 1 and false here, against 7 and true after the clean run of the
		// first test.
		Assert.Matches(@"^\[""Level_1_1"",true,\d+,\d+,1,false\]$", s.Pref("UP_Levels"));
		Assert.Equal("0.00", Label(screens[3], "time"));
		Assert.Equal("0", Label(screens[3], "coinLabel"));
		Assert.Contains("panel: UIPackages", screens[4]);
		// Three races counted across all the restarts.
		Assert.Equal("3", s.Pref("TotalRaces"));
	}

	[Fact]
	public void EveryEighthDuelCrashOnEveryThirdLaunchOffersAnUpgradeThatComesBackToTheLevel()
	{
		// Seeded at 2, so this is the third launch.
		Session s = Player(("TotalLaunches", 2));
		var lines = new List<string> { "enter Start", "enter Finish", "wait 0.2", "call Restart", "wait 0.2", "call Random", "wait 0.5" };
		// Eight crashes in a random duel; each looks for _invite, and only the eighth calls
		// Upgrade instead of Restart.
		for (int i = 1; i <= 8; i++) lines.AddRange(new[] { "enter Start", "enter Mine", "wait 0.1", "look _invite", i < 8 ? "call Restart" : "call Upgrade", "wait 0.3" });
		string run = Play(s, lines.Concat(new[] { "wait 0.7", "screen", "call Back", "wait 0.5", "screen" }).ToArray());
		// No invite on the seventh crash, one on the eighth.
		Assert.Equal("no active object _invite", Look(run, "_invite", 7));
		Assert.Contains("_invite holds", Look(run, "_invite", 8));
		string[] screens = ShopTests.Screens(run);
		Assert.Contains("panel: UIUpgrade", screens[0]);
		Assert.Contains("scene: Level_1_1", screens[1]);
		Assert.Contains("panel: UIGame", screens[1]);
	}

	[Fact]
	public void PauseStopsTheClockAndItsButtonsContinueRestartAndComeBackFromUpgrade()
	{
		Session s = Player();
		// After Continue, Restart from the pause, then Upgrade and Back return to a fresh level,
		// and Exit goes to the packages.
		string run = Play(s, "enter Start", "enter Checkpoint1", "wait 0.3", "pause", "wait 1", "screen", "call Continue", "wait 0.3", "screen",
			"pause", "call Restart", "wait 0.5", "pause", "call Upgrade", "wait 1", "screen", "call Back", "wait 0.5", "screen",
			"pause", "call Exit", "wait 1", "screen");
		string[] screens = ShopTests.Screens(run);
		Assert.Contains("panel: UIPause", screens[0]);
		Assert.Contains("panel: UIGame", screens[1]);
		// About 0.3 s before and 0.3 s after the pause give roughly 0.6; counting the paused
		// second would give 1.6, above the range.
		Assert.InRange(float.Parse(Label(screens[1], "time")), 0.3f, 1f);
		Assert.Contains("panel: UIUpgrade", screens[2]);
		Assert.Contains("scene: Level_1_1", screens[3]);
		Assert.Equal("0.00", Label(screens[3], "time"));
		Assert.Contains("panel: UIPackages", screens[4]);
	}

	/// <summary>
	/// Objects whose look must change once their trigger or collision fires; Wall, Shed, Barrel,
	/// Nitro and TimedMine disappear.
	/// </summary>
	static readonly string[] Props = { "CraneBall", "CraneSmall", "CraneArrow", "Arm", "Arm2", "Arm3", "Tanker", "Ship", "Car", "Gate", "Ramp", "TunnelLand",
		"Wall", "Shed", "Barrel", "Lift", "AnimatedArea", "ToMove", "Mill", "Bridge", "Crate", "Boulder", "Nitro", "TimedMine", "Windmill" };
	/// <summary>
	/// Trigger names entered in order; some match their prop's name, others add Start or Trigger,
	/// and Traffic, Tunnel and Stream have no prop of the same name.
	/// </summary>
	static readonly string[] Triggers = { "CraneBallStart", "CraneSmallStart", "CraneArrowStart", "Arm", "Arm2", "Arm3", "TankerStart", "Traffic", "Gate", "Ramp",
		"Tunnel", "Stream", "WallTrigger", "ShedTrigger", "BarrelTrigger", "Lift", "AnimatedArea", "ToMove", "MillTrigger", "Bridge", "Crate", "Boulder", "Nitro", "TimedMine" };

	[Fact]
	public void EveryHazardAndPropAnswersItsTriggerOrCollision()
	{
		Session s = Player();
		// Every prop is looked at, every trigger entered, then the props looked at again;
		// TankerStop and CraneArrowStop come last, and Tanker and CraneArrow are looked at twice,
		// 0.2 s apart.
		string run = Play(s, Props.Select(p => "look " + p).Concat(Triggers.Select(t => "enter " + t))
			.Concat(new[] { "wait 0.5", "look explosionSource(Clone)#2" }).Concat(Props.Select(p => "look " + p))
			.Concat(new[] { "enter TankerStop", "enter CraneArrowStop", "look " + Bike, "look Road", "look Tanker", "look CraneArrow", "wait 0.2", "look Tanker", "look CraneArrow" }).ToArray());
		// The second look of each prop comes after all the triggers.
		foreach (string p in Props) Assert.NotEqual(Look(run, p), Look(run, p, 2));
		foreach (string gone in new[] { "Wall", "Shed", "Barrel", "Nitro", "TimedMine" }) Assert.Equal("no active object " + gone, Look(run, gone, 2));
		Assert.Equal("no active object explosionSource(Clone)#2", Look(run, "explosionSource(Clone)#2")); // the timed mine explodes once
		Assert.Matches(@"Plank at \(0\.0, 0\.0, 170\.0\) turned \(0\.0, 0\.0, 0\.0\)(\n|$)", Look(run, "Bridge", 2)); // awake, its joint broken
		Assert.Contains("Flag at (0.0, 0.0, 145.0) turned (0.0, 0.0, 0.0), playing", Look(run, "AnimatedArea", 2));
		Assert.Contains("TunnelLand at (0.0, 0.0, 95.0) turned (0.0, 0.0, 0.0), collider off", Look(run, "TunnelLand", 2));
		Assert.Contains("Mill at (0.0, 0.0, 155.0) turned (0.0, 0.0, 0.0), torque (0.0, 0.0, 10.0)", Look(run, "Mill", 2));
		Assert.Contains("Road at (0.0, 0.0, 165.0) turned (0.0, 0.0, 0.0), force (100.0, 0.0, 0.0)", Look(run, "Road"));
		Assert.Contains("ActiveNitrous", Look(run, Bike));
		Assert.Contains("force (0.0, 5.0, 0.0)", Look(run, Bike)); // the stream's push
		// After their stop triggers, Tanker and CraneArrow no longer move over 0.2 s.
		Assert.Equal(Look(run, "Tanker", 3), Look(run, "Tanker", 4));
		Assert.Equal(Look(run, "CraneArrow", 3), Look(run, "CraneArrow", 4));
	}

	[Fact]
	public void TrackGeneratorChainsItsPiecesAndTheReloadKeyRebuildsTheLevel()
	{
		Session s = Player();
		// Looks at the generated pieces, knocks the wall down, then presses R to rebuild the
		// level.
		string run = Play(s, "look finishPiece(Clone)", "look elementPiece(Clone)#9", "enter Start", "enter WallTrigger", "wait 0.3", "look Wall", "key R", "wait 0.5", "screen", "look Wall");
		// The finish piece and the ninth element's stopCube sit at fixed offsets along z.
		Assert.Contains("finishPiece(Clone) at (0.0, 0.0, 470.0)", Look(run, "finishPiece(Clone)"));
		Assert.Contains("stopCube at (0.0, 0.0, 580.0)", Look(run, "elementPiece(Clone)#9"));
		// The wall is gone after its trigger, and it returns after the reload with the time back
		// at 0.
		Assert.Equal("no active object Wall", Look(run, "Wall"));
		Assert.Equal("0.00", Label(ShopTests.Screens(run)[0], "time"));
		Assert.Contains("Wall holds", Look(run, "Wall", 2));
	}
}
