/*
 * Drives the Player through its coin, unlock, free-coin, rider and bike shops, then checks the
 * printed screens and the saved PlayerPrefs. Seeded writes a prefs file that skips the first-run
 * prompts, and it must do so before the first Play. Screens cuts a run's output into what each
 * "screen" command printed, so the assertions index screens in the order the commands were sent.
 * With no payment made, every purchase attempt is expected to show the failure popup and leave
 * UP_Purchases empty. Coin balances change only by in-game spending or earning.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ShopTests
{
	/// <summary>A player past the privacy and control prompts, with these saved prefs besides (",key":value...).</summary>
	internal static Session Seeded(string prefs = "")
	{
		// The new Session has its own empty temp Data folder, so no prefs from another test can
		// leak in.
		var s = new Session();
		// The prefs text is spliced in just before the closing brace, so it must start with a
		// comma. For example, Seeded(",\"moneys\":1000") gives
		// {"PRIVACY_OK":1,"HasDefaultControlChoised":1,"moneys":1000}. An empty string leaves only
		// the two flags.
		File.WriteAllText(Path.Combine(s.Data, "PlayerPrefs.json"), "{\"PRIVACY_OK\":1,\"HasDefaultControlChoised\":1" + prefs + "}");
		return s;
	}

	/// <summary>What each "screen" line of a run printed.</summary>
	internal static string[] Screens(string run)
	{
		// Split on the "> screen" echo and drop the first piece, which is everything before the
		// first screen command. Each remaining piece is then cut at the next "\n> " echo. For
		// example, "...> screen\npanel: UIInapp\n> tap x" yields "\npanel: UIInapp\n" as one
		// element.
		return run.Split("> screen").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
	}

	/// <summary>
	/// Popup text expected after every unpaid purchase in these tests.
	/// </summary>
	const string Failed = "The purchase could not be completed";

	[Fact]
	public void CoinShopListsPacksAndAnUnpaidPurchaseShowsTheFailurePopup()
	{
		var s = Seeded();
		// screens[0] is the open coin shop, [1] comes after tapping the first pack, and [2] comes
		// after dismissing the popup. The final commands print no screen; they only run before
		// quit.
		string[] screens = Screens(s.Play("call GetMoreCoins", "screen", "tap 01 viewSource(Clone)", "wait 0.1", "screen", "call Ok", "screen",
			"call Back", "tap Options", "call RestorePurchases", "wait 0.2"));
		Assert.Contains("panel: UIInapp", screens[0]);
		// All three pack sizes must be listed, and the 120 000 pack must not be.
		Assert.True(new[] { "10 000", "60 000", "100 000" }.All(screens[0].Contains));
		Assert.DoesNotContain("120 000", screens[0]);
		Assert.Contains("panel: UIMessage", screens[1]);
		Assert.Contains(Failed, screens[1]);
		Assert.Contains("panel: UIInapp", screens[2]);
		// 200 is the balance a seeded player starts with, so the failed purchase cost nothing.
		Assert.Equal("200", s.Pref("moneys"));
		// Saved as an empty string, not absent, so a null here would fail the test too.
		Assert.Equal("", s.Pref("UP_Purchases"));
	}

	[Fact]
	public void UnlockPanelOffersOnePackageAndAllAndNeitherIsPaid()
	{
		var s = Seeded();
		// The screens in order are: the one-package unlock panel, the BuyOne failure, the special
		// offer after tapping Desert, the BuyAll failure, and the packages panel after Ok.
		string[] screens = Screens(s.Play("call Play", "tap Uluru", "screen", "call BuyOne", "wait 0.1", "screen", "call Ok",
			"tap Desert", "call ShowSpecialOffer", "screen", "call BuyAll", "wait 0.1", "screen", "call Ok", "screen"));
		Assert.Contains("panel: UIPackageUnlock", screens[0]);
		Assert.Contains("30,000 bonus coins", screens[0]);
		Assert.Contains(Failed, screens[1]);
		Assert.Contains("all 10 levels", screens[2]);
		Assert.Contains("50,000 bonus coins", screens[2]);
		Assert.Contains(Failed, screens[3]);
		Assert.Contains("panel: UIPackages", screens[4]);
		Assert.Equal("", s.Pref("UP_Purchases"));
		Assert.Equal("200", s.Pref("moneys"));
	}

	[Fact]
	public void FreeCoinsPayEachOfferOnceAndNoVideoShowsItsPanel()
	{
		var s = Seeded();
		// Screens in order are: the free-coin list, the list after the social actions and the Hill
		// Moto Climb tap, the coin shop after Back, the no-video panel, and the links panel.
		string[] screens = Screens(s.Play("call GetMoreCoins", "call EarnForFree", "wait 0.2", "screen", "tap subscribeYoutube",
			"call FacebookLogin", "wait 0.3", "call Like", "wait 0.3", "call Invite", "wait 0.3", "tap Hill Moto Climb", "wait 0.2", "screen",
			"call Back", "screen", "call EarnForFree", "call OfferWallClick", "screen", "call OK",
			"call GMGOpen", "call Back", "call GMGOpen", "tap Hill Moto Climb", "screen"));
		Assert.Contains("title: Hill Moto Climb", screens[0]);
		Assert.Contains("title: Stunt Rider", screens[0]);
		// An offer once tapped is gone from the next free-coin list.
		Assert.DoesNotContain("Hill Moto Climb", screens[1]);
		Assert.Contains("panel: UIInapp", screens[2]);
		Assert.Contains("panel: UINoVideo", screens[3]);
		Assert.Contains("panel: UILinks", screens[4]);
		// The Stunt Rider title must appear on exactly one line of the links panel.
		Assert.Single(screens[4].Split('\n'), l => l.Contains("title: Stunt Rider"));
		Assert.Equal("1", s.Pref("clicked-com.example.hillmoto"));
		// The run must end 900 coins above the 200 starting balance.
		Assert.Equal("1100", s.Pref("moneys"));
	}

	[Fact]
	public void RiderShopTriesOnBuysOutAndBuysGear()
	{
		var s = Seeded(",\"moneys\":1000");
		// A "#n" suffix tells apart clones that share one object name.
		string[] screens = Screens(s.Play("call Upgrade", "tap Body", "tap viewSource(Clone)#1", "screen", "call Back",
			"call Upgrade", "tap Body", "screen", "tap Head", "tap viewSource(Clone)#3", "screen", "call Yes",
			"tap viewSource(Clone)#3", "call Apply", "call Upgrade", "tap Leg", "tap viewSource(Clone)#3", "tap Body", "tap viewSource(Clone)#1",
			"call Apply", "screen"));
		Assert.Contains("price: $300", screens[0]);
		// The Body tab, after Back and reopening, prints no price line.
		Assert.DoesNotContain("price: $", screens[1]);
		Assert.Contains("Unlocks when you reach a total score of 5000", screens[2]);
		Assert.Contains("panel: UIInapp", screens[3]);
		// The five gear slots are saved joined by '|'.
		Assert.Equal("Shoes_1|Gloves_1|Helmet_3|Body_14|Legs_1", s.Pref("Character"));
		Assert.Contains("Helmet_3", s.Pref("UP_Items"));
		// The balance goes from the seeded 1000 down to 500.
		Assert.Equal("500", s.Pref("moneys"));
	}

	[Fact]
	public void BikeShopBuysABikeAndAPaintAndKeepsTheChoiceOnReopening()
	{
		var s = Seeded(",\"moneys\":2500");
		// This run is kept whole because the bike change message is printed outside any screen
		// block.
		string run = s.Play("call UpgradeBike", "screen", "tap PaintViewSource(Clone)#3", "screen", "call NextBike", "screen", "call Apply",
			"call UpgradeBike", "tap PaintViewSource(Clone)#1", "call Apply", "call UpgradeBike", "call NextBike", "call Back", "call UpgradeBike", "call Apply",
			"call UpgradeBike", "call NextBike", "call Apply", "screen", "call No", "call PrevBike", "tap PaintViewSource(Clone)#2", "screen", "call Yes", "screen");
		string[] screens = Screens(run);
		Assert.Contains("_title: Trail 125", screens[0]);
		Assert.Contains("price: $300", screens[1]);
		Assert.Contains("_title: Enduro 250", screens[2]);
		Assert.Contains("price: $2000", screens[2]);
		Assert.Contains("Change bike to Bike2_Blue", run);
		Assert.Contains("You need more coins to buy this bike", screens[3]);
		Assert.Contains("Unlocks when you win 10 duels or play for 60 minutes", screens[4]);
		Assert.Contains("You need 400 coins to unlock this", screens[5]);
		Assert.Equal("Bike2_Blue", s.Pref("Bike"));
		// The balance goes from the seeded 2500 down to 300, and the bike chosen in the shop stays
		// saved.
		Assert.Equal("300", s.Pref("moneys"));
	}

	[Fact]
	public void LockedGearOpensByItsGoals()
	{
		// The seeded pass, best points and PlayingTime meet the goals printed in the shops' locked
		// texts. The locked items are therefore expected to show prices instead.
		var s = Seeded(",\"Level_1_1Passed\":1,\"Level_1_1BestPoints\":5000,\"PlayingTime\":3600");
		string[] screens = Screens(s.Play("call Upgrade", "tap viewSource(Clone)#3", "screen", "call Back",
			"call UpgradeBike", "tap PaintViewSource(Clone)#2", "screen"));
		Assert.Contains("price: $400", screens[0]);
		Assert.Contains("price: $500", screens[1]);
	}

	[Fact]
	public void UpgradeHubLeadsToBothShopsAndTheCoinShop()
	{
		var s = Seeded();
		string[] screens = Screens(s.Play("call ShowUpgrade", "screen", "call Rider", "screen", "call Back", "call ShowUpgrade",
			"tap UpgradeItem", "screen", "call Back", "call GetMoreCoins", "call Back", "screen", "call Back", "screen"));
		Assert.Contains("panel: UIUpgrade", screens[0]);
		// A seeded player starts with 200 coins.
		Assert.Contains("_moneysLabel: 200", screens[0]);
		Assert.Contains("panel: UICustomize", screens[1]);
		Assert.Contains("panel: UIBikeCustomize", screens[2]);
		Assert.Contains("panel: UIUpgrade", screens[3]);
		// The last Back leaves the hub for the main menu.
		Assert.Contains("panel: UIMenu", screens[4]);
	}
}
