/*
 * This static analytics front end turns clicks, shop visits, purchases, level starts and ends, ad
 * requests and load times into events sent through GaiBinding. Most events use a category, action
 * and label with an optional value; others are label events sent through TrackFlurryEvent. Shared
 * static state shapes the names. IAPLocation is set by setIAPLocation, can be suffixed by
 * setIAPLocationNoFunds, and is used as the action of later purchase and shop events. The two
 * FromMenu flags pick the suffix that GetName adds to shop actions. Day-based counters for ads,
 * level starts and finishes persist in PlayerPrefs across runs.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GALocal
{
	/// <summary>
	/// Only the member names matter: setIAPLocation stores shop.ToString() as IAPLocation.
	/// </summary>
	public enum Shops
	{
		NoShop,
		MainMenu,
		MainMenuShop,
		ChooseBike,
		ChooseLevelNoFunds,
		PauseShop,
		FailShop,
		FinishShop,
		PopupGear,
		PopupCoolStuff,
		PopupSpecialOffer
	}

	/// <summary>
	/// Upgrade, Packages, RateUs, Fail and Pause have no entry in actionsNames, so GetName turns
	/// them into "unknown".
	/// </summary>
	public enum Actions
	{
		MainMenu,
		StopwatchPage,
		BikeShop,
		CharacterShop,
		GetMoreCoins,
		GetForFree,
		GetMoreGames,
		Finish,
		Exit,
		FinishStar,
		TimePlayed,
		Start,
		LevelScores,
		Upgrade,
		Packages,
		RateUs,
		Fail,
		Pause
	}

	private const string categoryClick = "Click";
	private const string categoryEvent = "Event";
	private const string categoryIAP = "IAP";
	private const string categoryIAPFail = "IAP Fail";
	private const string categoryBikeShop = "BikeShop";
	private const string categoryCharacterShop = "CharacterShop";
	private const string categoryGameMode = "GameMode";
	private const string categoryPopup = "Popup";
	// Ads Analytics
	private const string categoryAds = "Ads";
	// General Analytics
	private const string categoryGeneral = "General";

	private const string categoryPackages = "Packages";
	private const string categorySkip = "Skip";
	private const string categoryTimer = "Timer";

	private const string finishSuffix = "Finish";
	private const string mainMenuSuffix = "MainMenu";

	/// <summary>
	/// GetName reads these flags to finish BikeShop and CharacterShop names: true appends MainMenu
	/// and false appends Finish.
	/// </summary>
	public static bool BikeShopFromMenu = true;
	public static bool CharacterShopFromMenu = true;

	/// <summary>
	/// IAPLocation is empty until setIAPLocation runs, and clearIAPLocation empties it again. While
	/// empty, IAP events carry an empty action.
	/// </summary>
	public static string IAPLocation = string.Empty;
	public static string BikeShopLocation = string.Empty;
	public static string CharacterShopLocation = string.Empty;
	/// <summary>
	/// This value is sent as the parameter of the Last Event report and stays "No Event" until
	/// other code assigns it.
	/// </summary>
	public static string lastEvent = "No Event";

	private static Dictionary<Actions, string> actionsNames = new Dictionary<Actions, string>()
	{
		{Actions.MainMenu, mainMenuSuffix},
		{Actions.StopwatchPage, "StopwatchPage"},
		{Actions.BikeShop, categoryBikeShop},
		{Actions.CharacterShop, categoryCharacterShop},
		{Actions.GetMoreCoins, "GetMoreCoins"},
		{Actions.GetForFree, "GetForFree"},
		{Actions.GetMoreGames, "GetMoreGames"},
		{Actions.Finish, finishSuffix},
		{Actions.Exit, "Exit"},
		{Actions.FinishStar, "FinishStar"},
		{Actions.TimePlayed, "TimePlayed"},
		{Actions.Start, "Start"},
		{Actions.LevelScores, "LevelScore"}
	};
	
	/// <summary>
	/// A mapped action returns its stored name, and shop actions also get a suffix. BikeShop gives
	/// "BikeShopMainMenu" when BikeShopFromMenu is true and "BikeShopFinish" when it is false. An
	/// unmapped action returns "unknown".
	/// </summary>
	private static string GetName(Actions action)
	{
		if(actionsNames.ContainsKey(action))
		{
			string name = actionsNames[action];
			
			if(action == Actions.BikeShop)
			{
				name += BikeShopFromMenu ? mainMenuSuffix : finishSuffix;
			}//end of if(action == Actions.BikeShop)
			
			if(action == Actions.CharacterShop)
			{
				name += CharacterShopFromMenu ? mainMenuSuffix : finishSuffix;
			}//end of if(action == Actions.CharacterShop)
			
			return name;
		}//end of if(actionsNames.ContainsKey(action))
		else
		{
			return "unknown";
		}//end of else if(actionsNames.ContainsKey(action))
	}//end of private static string GetName(Actions action)
	
	/// <summary>
	/// GAController calls this from its Start to open the session and record the Game page.
	/// </summary>
	public static void Start()
	{
		GaiBinding.StartSession();
		GaiBinding.TrackPage("Game");
	}

	public static void End()
	{
		// The value is Time.time, the seconds since startup, rounded to a whole number, so 125.6
		// gives 126.
		GaiBinding.TrackEvent(categoryEvent, GetName(Actions.TimePlayed), "Time", Mathf.RoundToInt(Time.time));
		GaiBinding.TrackPage("End");
		GaiBinding.EndSession();
	}
	
	/// <summary>
	/// This overload resolves the action through GetName, while the string overload below sends the
	/// action text unchanged.
	/// </summary>
	public static void ClickCount(Actions action, string label)
	{
		GaiBinding.TrackEvent(categoryClick, GetName(action), label);
	}

	public static void ClickCount(string action, string label)
	{
		GaiBinding.TrackEvent(categoryClick, action, label);
	}
	
	/// <summary>
	/// The price is rounded to whole units for the event value, so 0.99 gives 1. The action is the
	/// current IAPLocation, which should be set before the purchase is reported.
	/// </summary>
	public static void IAPCount (string label, float price)
	{
		Debug.Log ("!!!!!!!! tracking event IAP," + IAPLocation + "," + label + "," + Mathf.RoundToInt (price));
		GaiBinding.TrackEvent (categoryIAP, IAPLocation, label, Mathf.RoundToInt (price));
	}

	public static void IAPFailCount(string failMessage)
	{
		GaiBinding.TrackEvent(categoryIAPFail, IAPLocation, failMessage);
	}

	/// <summary>
	/// The shop category comes first and IAPLocation is the action, so the same item is reported
	/// separately for each screen it was bought from.
	/// </summary>
	public static void CustomizeUpgradeCount(string label, int price)
	{
		GaiBinding.TrackEvent(categoryCharacterShop, IAPLocation, label, price);
	}
	
	public static void BikeUpgradeCount(string name, int price)
	{
		GaiBinding.TrackEvent(categoryBikeShop, IAPLocation, name, price);
	}

	public static void CharacterShopClick(string itemName)
	{
		// The action is "Click " followed by the location, for example "Click PauseShop". An empty
		// location leaves just "Click ".
		GaiBinding.TrackEvent(categoryClick, "Click "+IAPLocation, itemName);
	}
	
	public static void BikeShopClick(string name)
	{
		GaiBinding.TrackEvent(categoryClick, "Click "+IAPLocation, name);
	}

	public static void GameModeClick(string worldName, string actionName)
	{
		GaiBinding.TrackEvent(categoryGameMode, worldName, actionName);
		
		// The same pair is also sent as a label event, with the action name as the label and the
		// world name as the parameter.
		FlurryEvent(actionName, worldName);
	}

	public static void GameModeSkip(string worldName, bool isLoading)
	{
		// The loading case labels the event "Skip loading scores"; any other skip uses the plain
		// "Skip" label.
		if(isLoading)
		{
			GaiBinding.TrackEvent(categorySkip, worldName, "Skip loading scores");
		}
		else
		{
			GaiBinding.TrackEvent(categorySkip, worldName, categorySkip);
		}
	}
	
	public static void GameModeSkipFight(string worldName)
	{
		GaiBinding.TrackEvent(categorySkip, worldName, "Skip loading shadow");
		
		FlurryEvent("Skip during loading shadow", worldName);
	}

	public static void GameModeControls()
	{
		// The label is tilt when the accelerometer option is on and buttons otherwise.
		if(UserPrefs.Get(UserPrefs.Options.Accelerometer))
		{
			GaiBinding.TrackEvent(categoryGameMode, "Controls", "tilt");
		}
		else
		{
			GaiBinding.TrackEvent(categoryGameMode, "Controls", "buttons");
		}
	}
	
	public static void PopUpShow(string popupName)
	{
		GaiBinding.TrackEvent(categoryPopup, popupName, "Show");
	}
	
	public static void PopUpGo(string popupName)
	{
		GaiBinding.TrackEvent(categoryPopup, popupName, "Go");
	}

	/// <summary>
	/// The per-level "Start" label event goes out for every level in the package titled Norway. In
	/// other packages it goes out for free levels, where the index is below freeLevelsCount, and
	/// for later levels with an even index. With 3 free levels, index 4 is reported and index 5 is
	/// not. The "for all levels" event is sent on every call.
	/// </summary>
	public static void LevelStartInfoCommit(string level)
	{
		if (UI.CurrentLevel.package.title == "Norway") {
			FlurryEvent ("Start " + UI.CurrentLevel.Title);
		} else {
			if (UI.CurrentLevel.index < UI.CurrentLevel.package.freeLevelsCount) {
				FlurryEvent ("Start " + UI.CurrentLevel.Title);
			} else if (UI.CurrentLevel.index % 2 == 0) {
				FlurryEvent ("Start " + UI.CurrentLevel.Title);
			}
		}
		FlurryEvent ("Start for all levels", UI.CurrentLevel.Title);

		// first_level is overwritten on every call, so it holds the title of the latest started
		// level.
		TX3_session_item.first_level = UI.CurrentLevel.Title;

		// The level argument is used only here; the label events read UI.CurrentLevel.Title.
		GaiBinding.TrackEvent(categoryEvent, GetName(Actions.Start), level, 0f);

		CountStartLevel ();
	}	
	
	/// <summary>
	/// A completed level updates the finish counters and sends label events. Per-level finish
	/// events carry the death count but, unlike starts, are limited to Norway and free levels. Two
	/// category events follow, holding deaths and stars as values. An incomplete level sends only
	/// an Exit event holding the death count.
	/// </summary>
	public static void LevelEndInfoCommit(bool complete, string level, int deathCount, int starsCount)
	{
		if(complete)
		{

			CountFinishLevel();
			FlurryEvent ("Finish for all levels", UI.CurrentLevel.Title);

			if (UI.CurrentLevel.package.title == "Norway") {
				FlurryEvent ("Finish " + UI.CurrentLevel.Title, deathCount + "");
			} else {
				if (UI.CurrentLevel.index < UI.CurrentLevel.package.freeLevelsCount) {
					FlurryEvent ("Finish " + UI.CurrentLevel.Title, deathCount + "");
				}
			}

			GaiBinding.TrackEvent(categoryEvent, GetName(Actions.Finish), level, deathCount);
			GaiBinding.TrackEvent(categoryEvent, GetName(Actions.FinishStar), level, starsCount);
		}
		else
		{
			GaiBinding.TrackEvent(categoryEvent, GetName(Actions.Exit), level, deathCount);
		}
		
	}

	/// <summary>
	/// The purchase goes both to FacebookAndroid.logEvent, with the item name under "ID", and to
	/// TrackIap under a fixed product category.
	/// </summary>
	public static void IAP (string transactionId, string itemName, float itemPrice)
	{
		Dictionary<string,object> parameters = new Dictionary<string, object>{
			{"ID", itemName}
		};
		FacebookAndroid.logEvent (categoryIAP, itemPrice, parameters);
		GaiBinding.TrackIap (transactionId, itemName, itemPrice, "TX3 COINS");
	}

	public static void clearIAPLocation()
	{
		IAPLocation = string.Empty;
	}

	public static void CoinsSpentByUser(int coinsAmount)
	{
		GaiBinding.TrackEvent(categoryGeneral, "Coins", "Coins spent by user", coinsAmount);
	}

	public static void setIAPLocation(Shops shop)
	{

		IAPLocation = shop.ToString();
		Debug.Log ("!!!!!!!!!!!set IAPLocation to " + IAPLocation);
	}

	/// <summary>
	/// This only appends to the current location, so it belongs after setIAPLocation. PauseShop
	/// becomes PauseShopNoFunds, and a second call appends NoFunds again.
	/// </summary>
	public static void setIAPLocationNoFunds()
	{
		IAPLocation += "NoFunds";
		Debug.Log ("!!!!!!!!!set IAPLocation to " + IAPLocation);
	}
	
	public static void SetPage(string pageName)
	{
		GaiBinding.TrackPage(pageName);
	}
	//Ads Analytics
	public static void countAds(string adNetwork, string countryCode)
	{
		int day = System.DateTime.Now.DayOfYear;
		string curDay = System.DateTime.Now.ToString("MM/dd/yyyy");
		GaiBinding.TrackEvent(categoryAds, adNetwork, curDay);

		int prevDay = PlayerPrefs.GetInt("AdCountDay", 0);
		int countRequest = PlayerPrefs.GetInt("CountRequest", 0);
		if (day == prevDay) 
		{
			countRequest += 1;
		} else
		{
			GaiBinding.TrackEvent(categoryAds, "Total requests", countryCode, countRequest);
			countRequest = 1;
		}
		PlayerPrefs.SetInt("AdCountDay", day);
		PlayerPrefs.SetInt ("CountRequest", countRequest);
		PlayerPrefs.Save ();
	}

	public static void countExitAds()
	{
		GaiBinding.TrackEvent(categoryAds, "Exit Ads", "Revmob");
	}

	/// <summary>
	/// This keeps two persisted counters. The weekly one is reported and reset when more than 7
	/// days have passed since its start day, or when the day number has gone backwards at a year
	/// change. For example, start day 100 and today 108 gives 8 &gt; 7, and day 5 after 360 gives a
	/// negative gap. The daily one is reported and reset whenever the day differs. A stored day of
	/// 0 means unset, since DayOfYear is never 0. After a report, the counter is set to 0, not 1.
	/// </summary>
	public static void CountStartLevel() 
	{
		int day = System.DateTime.Now.DayOfYear;
		int prevDay = PlayerPrefs.GetInt ("CountStartLevel", 0);
		int countStart = PlayerPrefs.GetInt ("StartLevelCount", 0);
		int prevOneDayCountLevel = PlayerPrefs.GetInt ("StartLevelPrevOneDayCountDay", 0);
		int oneDayCount = PlayerPrefs.GetInt ("StartOneDayCount", 0);
		countStart += 1;
		oneDayCount += 1;
		if (prevDay == 0) 
		{
			prevDay = day;
		} else
		{
			if (day - prevDay > 7 || day - prevDay < 0)
			{
				GaiBinding.TrackEvent(categoryGeneral, "Start Count", "Start Count", countStart);
				countStart = 0;
				prevDay = day;
			}
		}
		if (prevOneDayCountLevel == 0) 
		{
			prevOneDayCountLevel = day;
		} else
		{
			if (prevOneDayCountLevel != day)
			{
				GaiBinding.TrackEvent(categoryGeneral, "Start Count", "Start Count", oneDayCount);
				oneDayCount = 0;
				prevOneDayCountLevel = day;
			}
		}

		// All four values are written back on every call, including the start day when it was
		// first set.
		PlayerPrefs.SetInt ("CountStartLevel", prevDay);
		PlayerPrefs.SetInt ("StartLevelCount", countStart);
		PlayerPrefs.SetInt ("StartLevelPrevOneDayCountDay", prevOneDayCountLevel);
		PlayerPrefs.SetInt ("StartOneDayCount", oneDayCount);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// This uses the same weekly and daily scheme as CountStartLevel, with its own PlayerPrefs keys
	/// and "Finish Count" labels.
	/// </summary>
	public static void CountFinishLevel() 
	{
		int day = System.DateTime.Now.DayOfYear;
		int prevDay = PlayerPrefs.GetInt ("CountFinishLevel", 0);
		int prevOneDayCountLevel = PlayerPrefs.GetInt ("FinishLevelPrevOneDayCountDay", 0);
		int oneDayCount = PlayerPrefs.GetInt ("FinishOneDayCount", 0);
		int countFinish = PlayerPrefs.GetInt ("FinishLevelCount", 0);
		countFinish += 1;
		oneDayCount += 1;
		if (prevDay == 0) 
		{
			prevDay = day;
		} else
		{
			if (day - prevDay > 7 || day - prevDay < 0)
			{
				GaiBinding.TrackEvent(categoryGeneral, "Finish Count", "Finish Count", countFinish);
				countFinish = 0;
				prevDay = day;
			}
		}
		if (prevOneDayCountLevel == 0) 
		{
			prevOneDayCountLevel = day;
		} else
		{
			if (prevOneDayCountLevel != day)
			{
				GaiBinding.TrackEvent(categoryGeneral, "Finish Count", "Finish Count", oneDayCount);
				oneDayCount = 0;
				prevOneDayCountLevel = day;
			}
		}

		PlayerPrefs.SetInt ("CountFinishLevel", prevDay);
		PlayerPrefs.SetInt ("FinishLevelCount", countFinish);
		PlayerPrefs.SetInt ("FinishLevelPrevOneDayCountDay", prevOneDayCountLevel);
		PlayerPrefs.SetInt ("FinishOneDayCount", oneDayCount);
		PlayerPrefs.Save ();
	}

	public static void BuyPackageCount(string packageName)
	{

		Debug.Log("GA "+packageName);

		GaiBinding.TrackEvent(categoryPackages, packageName, packageName);

	}

	/// <summary>
	/// Each purchase adds one to the session count and appends "productID | " to the session item
	/// list. The amount goes to the coins total or the worlds total depending on isCoins. Three
	/// label events go out per purchase.
	/// </summary>
	public static void TrackAllPurchases(string productID, bool isCoins, float amount)
	{
		TX3_session_item.number_iap_made += 1;
		TX3_session_item.iap_items = TX3_session_item.iap_items + productID + " | ";
		GaiBinding.TrackFlurryEvent("GeneralIAP", productID);
		GaiBinding.TrackFlurryEvent("IAP Success " + productID);
		if (isCoins)
		{
			GaiBinding.TrackFlurryEvent("GeneralIAPCoins", productID);
			TX3_session_item.total_sum_iap_coins += amount;
		}
		else
		{
			GaiBinding.TrackFlurryEvent("GeneralIAPWorlds", productID);
			TX3_session_item.total_sum_iap_worlds += amount;
		}
	}
	//track slow load data
	//time for Load Score List
	public static void LoadScoreTimer(string packageName,long milliseconds)
	{
		// Durations arrive as long milliseconds and are cast to int for the event value.
		GaiBinding.TrackEvent(categoryTimer, "LoadScoreList", packageName, (int)milliseconds);
	}
	//time for LoadShadow
	public static void LoadShadowTimer(string packageName,long milliseconds)
	{
		GaiBinding.TrackEvent(categoryTimer, "LoadShadow", packageName, (int)milliseconds);
	}
	//time for LoadProfile
	public static void LoadProfileTimer(long milliseconds)
	{
		GaiBinding.TrackEvent(categoryTimer, "LoadProfile", "LoadProfile", (int)milliseconds);
	}

	/// <summary>
	/// FlurryClick and FlurryEvent forward to the same TrackFlurryEvent overloads and differ only
	/// in name.
	/// </summary>
	public static void FlurryClick(string label) 
	{
		GaiBinding.TrackFlurryEvent(label);
	}
	
	public static void FlurryClick(string label, string parameter) 
	{
		GaiBinding.TrackFlurryEvent(label, parameter);
	}
	
	public static void FlurryEvent(string label)
	{
		GaiBinding.TrackFlurryEvent(label);
	}
	
	public static void FlurryEvent(string label, string parameter)
	{
		GaiBinding.TrackFlurryEvent(label, parameter);
	}

	public static void reportLastEvent()
	{
		FlurryEvent ("Last Event", lastEvent);
	}

	public static void OptionsEvent(string name, bool val)
	{
		// The label is the option name followed by " on" or " off".
		if (val)
			GaiBinding.TrackEvent ("Game mood", "layout", name + " on");
		else
			GaiBinding.TrackEvent ("Game mood", "layout", name + " off");
	}

	public static void GalveTiaEvent(string action, string message)
	{
		// The same action and message go out as a single combined label event and as a category
		// event.
		FlurryEvent ("Garredex Ads " + action + " " + message);
		GaiBinding.TrackEvent ("Garredex Ads", action, message);
	}
}
