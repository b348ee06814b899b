/*
 * Keeps the game's persistent player state behind static properties: the coin balance, race and
 * duel counts, chosen bike and outfit live in a UserProfile that is saved on each write, while
 * flags, counters and one-time bonus markers live in PlayerPrefs. The static constructor loads the
 * profile through Instance, so the first use of any static member also creates the single
 * persistent GSApp GameObject. Every coin change passes through Moneys, which saves the profile
 * and sends a MoneysChanged message, and purchases, race rewards and one-time social bonuses all
 * reach the balance that way. Bike and outfit strings are split on '_' and '|' to get prefab,
 * paint and part names, and the score and coin formulas share the coin multiplier.
 */
using System;
using UnityEngine;

public class GSApp : MonoBehaviour
{
    /// <summary>
    /// Scales race coins and star prizes; a star bonus at a position not yet captured has it
    /// applied a second time.
    /// </summary>
    private const float _coinsMultiplier = 3; // эта переменная используется для нахождения кол-ва монет

    private static GSApp instance;
    /// <summary>
    /// Cache for _defaultCharacterSet; empty means it has not been built yet.
    /// </summary>
    private static string __defaultCharacterSet = string.Empty;
    private static string _defaultBike = "Bike1_Default";
    private UserProfile userProfile;

    /// <summary>
    /// Cache for CharacterParts; the zero-length starting array is what triggers the first split.
    /// </summary>
    private static string[] characterParts = new string[0];
    public static bool isPlayingAgainstShadow = false;//играем ли мы против своего призрака
    public const string _defaultCharacterShoes = "Shoes_1";
    public const string _defaultCharacterGloves = "Gloves_1";
    public const string _defaultCharacterHelmet = "Helmet_1";
    public const string _defaultCharacterBody = "Body_14";
    public const string _defaultCharacterLegs = "Legs_1";

    public const string _defaultCharacterShoesSummer = "Slippers";
    public const string _defaultCharacterGlovesSummer = "Gloves_Tatu";
    public const string _defaultCharacterHelmetSummer = "Helmet_Cap";
    public const string _defaultCharacterBodySummer = "Body_Hawaii";
    public const string _defaultCharacterLegsSummer = "Legs_Swimming";

    /// <summary>
    /// Runs before any static member is first used; assigning UserProfile goes through Instance,
    /// which creates the GSApp GameObject if none exists yet.
    /// </summary>
    static GSApp()
    {
        UserProfile = global::UserProfile.LoadLocal();
    }

    public static string _defaultCharacterSet
    {
        get
        {
            // Built once and cached, so the sale or regular outfit chosen at the first read stays
            // for the rest of the session even if IsSummerSale changes later.
            if (String.IsNullOrEmpty(__defaultCharacterSet))
            {
                if (IsSummerSale)
                {
                    // Parts are joined with '|' in the order shoes, gloves, helmet, body, legs;
                    // CharacterParts splits on the same separator.
                    __defaultCharacterSet = String.Join("|", new[]
                    {
                        _defaultCharacterShoesSummer,
                        _defaultCharacterGlovesSummer,
                        _defaultCharacterHelmetSummer,
                        _defaultCharacterBodySummer,
                        _defaultCharacterLegsSummer

                    });
                }
                else
                {
                    __defaultCharacterSet = String.Join("|", new[]
                    {
                        _defaultCharacterShoes,
                        _defaultCharacterGloves,
                        _defaultCharacterHelmet,
                        _defaultCharacterBody,
                        _defaultCharacterLegs
                    });
                }
            }
            
            return __defaultCharacterSet;
        }
    }

    public static string DefaultBike
    {
        get { return _defaultBike; }
    }

    public static GSApp Instance
    {
        get
        {
            // Unity's overloaded bool test is false for a destroyed component as well as for null,
            // so a destroyed instance is replaced by a new object.
            if (!instance)
            {
                GameObject go = new GameObject("GSApp");
                // AddComponent runs Awake at once, and Awake stores instance itself because the
                // field is still unset at that moment.
                instance = go.AddComponent<GSApp>();
            }
            
            return instance;
        }
    }

    public static UserProfile UserProfile
    {
        get { return Instance.userProfile; }
        set { Instance.userProfile = value; }
    }

    public static int Moneys
    {
        // Reads go through Clamper.Money, while writes store the value as given; the next read
        // clamps it.
        get { return Clamper.Money(UserProfile.Coins); }
        set
        {
            // Every change saves the whole profile before broadcasting MoneysChanged, so listeners
            // see the stored value.
            UserProfile.Coins = value;
            UserProfile.Save();
            
            Messenger.Invoke("MoneysChanged");
        }
    }

    public static bool isNewQuest
    {
        get
        {
            if (PlayerPrefs.GetInt("is_new_quest", 0) == 1)
            {
                int showDay = PlayerPrefs.GetInt("QUEST_SHOW_DAY", 0);
                int today = DateTime.Now.DayOfYear;

                // True when seven or more days have passed since the recorded show day or no day
                // was recorded. It is also true when the difference is negative because DayOfYear
                // restarted in a new year: shown on day 360 and read on day 3 gives -357, which
                // counts as due.
                return today - showDay >= 7 || today - showDay < 0 || showDay == 0;
            }

            return false;
        }
        set { PlayerPrefs.SetInt("is_new_quest", value ? 1 : 0); }
    }
    
    public static bool IsSummerSale
    {
        get 
        {
            DateTime startDate = new DateTime(2014, 7, 28, 16, 0, 0);
            DateTime endDate = new DateTime(2014, 8, 8, 17, 0, 0);
            DateTime now = DateTime.Now;
            
            // Inside the fixed sale window this is true whatever the stored flag says; outside it,
            // the stored is_summer_sale flag decides.
            if (now.Ticks >= startDate.Ticks && now.Ticks <= endDate.Ticks) 
            {
                return true;
            }
            
            return PlayerPrefs.GetInt("is_summer_sale", 0) == 1; 
        }
        set { PlayerPrefs.SetInt("is_summer_sale", value ? 1 : 0); }
    }

    public static bool isAfterSummerSale
    {
        get 
        {
            DateTime startDate = new DateTime(2014, 7, 28, 16, 0, 0);
            DateTime now = DateTime.Now;

            // Compares against the window's start time, so this turns true as soon as the sale
            // begins and stays true; the stored flag only matters before then.
            if (now.Ticks >= startDate.Ticks)
            {
                return true;
            }

            return PlayerPrefs.GetInt("is_after_summer_sale", 0) == 1;
        }
        set { PlayerPrefs.SetInt("is_after_summer_sale", value ? 1 : 0); }
    }

    public static bool IsCoolestBikeBought()
    {
        // Ownership is checked by the plain item id, while IsCurrentBikeIsCoolest compares the
        // part of the config string before the first '_'.
        return UserProfile.Items.Contains("Bike3");
    }

    public static int InappsCount
    {
        get { return PlayerPrefs.GetInt("inapps_count", 0); }
        set { PlayerPrefs.SetInt("inapps_count", value); }
    }

    public static bool IsUserBuyCoins
    {
        get { return PlayerPrefs.GetInt("is_user_buy_coins", 0) == 1; }
        set { PlayerPrefs.SetInt("is_user_buy_coins", value ? 1 : 0); }
    }

    public static bool IsUserBuy100Coins
    {
        get { return PlayerPrefs.GetInt("is_user_buy_100_coins", 0) == 1; }
        set { PlayerPrefs.SetInt("is_user_buy_100_coins", value ? 1 : 0); }
    }

    public static bool IsParseOn
    {
        get { return PlayerPrefs.GetInt("is_parse_on", 0) == 1; }
        set { PlayerPrefs.SetInt("is_parse_on", value ? 1 : 0); }
    }

    public static int LaunchesCountWhenUserBuyLevel // Количество запусков, которое было у игрока когда он купил экспу для части персонажа
    {
        get { return PlayerPrefs.GetInt("LaunchesCountWhenUserBuyLevel", -1); }
        set
        {
            // Write-once: -1 means never recorded, and once a launch count is stored, later
            // assignments are ignored; setting 12 and then 20 keeps 12.
            if (LaunchesCountWhenUserBuyLevel == -1)
                PlayerPrefs.SetInt("LaunchesCountWhenUserBuyLevel", value);
        }
    }

    public static int LaunchesCountWhenUserBuyPurchase // Количество запусков, которое было у игрока когда он покупка или активировал покупку
    {
        get { return PlayerPrefs.GetInt("LaunchesCountWhenUserBuyPurchase", -1); }
        set
        {
            // Same write-once rule with the -1 sentinel as LaunchesCountWhenUserBuyLevel.
            if (LaunchesCountWhenUserBuyPurchase == -1)
                PlayerPrefs.SetInt("LaunchesCountWhenUserBuyPurchase", value);
        }
    }

    public static int SpendedMoney
    {
        get { return PlayerPrefs.GetInt("spended_money", 0); }
        set { PlayerPrefs.SetInt("spended_money", value); }
    }

    public static int GmgShowCount
    {
        get { return PlayerPrefs.GetInt("gmg_show_count", 0); }
        set { PlayerPrefs.SetInt("gmg_show_count", value); }
    }

    public static int TotalCompleteRaces
    {
        get { return PlayerPrefs.GetInt("races_finish_count", 0); }
        set { PlayerPrefs.SetInt("races_finish_count", value); }
    }

    public static bool FBAppInviteWasSent
    {
        get { return PlayerPrefs.GetInt("FBAppInviteWasSent", 0) == 1; }
        set { PlayerPrefs.SetInt("FBAppInviteWasSent", value ? 1 : 0); }
    }

    public static int FBAppInviteShowCount
    {
        get { return PlayerPrefs.GetInt("FBAppInviteShowCount", 0); }
        set { PlayerPrefs.SetInt("FBAppInviteShowCount", value); }
    }

    public static int FBAppInviteSkipShowCount
    {
        get { return PlayerPrefs.GetInt("FBAppInviteSkipShowCount", 0); }
        set { PlayerPrefs.SetInt("FBAppInviteSkipShowCount", value); }
    }

    public static int TotalRaces
    {
        get { return UserProfile.Races; }
        set
        {
            // Race and duel counters live in the profile and are saved on every change, unlike the
            // PlayerPrefs counters above.
            UserProfile.Races = value;
            UserProfile.Save();
        }
    }

    public static int Duels
    {
        get { return UserProfile.Duels; }
        set
        {
            UserProfile.Duels = value;
            UserProfile.Save();
        }
    }

    public static int DuelsWon
    {
        get { return UserProfile.DuelsWon; }
        set
        {
            UserProfile.DuelsWon = value;
            UserProfile.Save();
        }
    }
    
    /// <summary>
    /// Derived rather than stored: 10 duels with 7 won gives 3 lost.
    /// </summary>
    public static int DuelsLost { get { return Duels - DuelsWon; } }

    public static int PlayingTime
    {
        get { return UserProfile.PlayingTime; }
    }

    public static void PlayingTimeIncrease(int seconds)
    {
        // Changes the profile in memory only; the value is persisted by the next call that saves
        // the profile, such as a Moneys or Bike write.
        UserProfile.PlayingTime += seconds;
    }

    public static bool HaveEnoughMoney(int price)
    {
        // Compares against the clamped balance that Moneys returns.
        return Moneys >= price;
    }

    public static void Buy(int price)
    {
        // Both compound assignments read through the getters and write through the setters, so the
        // profile is saved and MoneysChanged fires. The balance is not checked here;
        // HaveEnoughMoney makes that comparison.
        Moneys -= price;
        SpendedMoney += price;
    }

    public static void Earn(int count)
    {
        // Goes through the Moneys setter, so the reward is saved and announced like any other
        // change.
        Moneys += count;
    }

    public static int CalculateScores(float distance, float time, float avgTime)
    {
        // The base score is distance minus time, and finishing faster than avgTime adds a squared
        // bonus. Distance 100, time 20 and avgTime 22 give 80, delta 2 and x = 11, so 80 + 121 =
        // 201 before Clamper.Scores. A delta of zero or less adds nothing.
        float score = distance - time;
        float delta = avgTime - time;
        if (delta > 0)
        {
            float x = 1f + delta * 5;
            score += x * x;
        }
        return Clamper.Scores(Mathf.FloorToInt(score));
    }

    public static int CalculateCoins(int levelIndex, float distance, float time, bool clearVictory)
    {
        // Distance minus time over 10, plus 30 + 2 × levelIndex for a clear victory, times 3 and
        // floored. Level 2, distance 120, time 20 with a clear victory gives (10 + 34) × 3 = 132;
        // without one it gives 30.
        return Clamper.Money(Mathf.FloorToInt(((distance - time) / 10 + (clearVictory ? 30 + levelIndex * 2 : 0)) * _coinsMultiplier));
    }

    public static int GetStarPrize(GSBonusPositions capturedBonuses, GSBonus newBonus, int levelIndex)
    {
        // The level base is multiplied by the bonus's own CoinMultiplier, and a position not yet
        // in capturedBonuses is multiplied by 3 again. A level 2 base of 36 with multiplier 1
        // gives 108 for a new position and 36 for one already captured.
        float number = GetInitialStarPrizeAtLevel(levelIndex) * newBonus.CoinMultiplier;
        if (!capturedBonuses.IsSet(newBonus.Position)) 
            number *= _coinsMultiplier;
        return Clamper.Money(Mathf.FloorToInt(number));
    }

    public static int GetInitialStarPrizeAtLevel(int levelIndex)
    {
        // Grows linearly with the zero-based level: level 0 gives 12, and level 2 gives 36.
        return Mathf.FloorToInt(4 * (levelIndex + 1) * _coinsMultiplier);
    }

    private void Awake()
    {
        // Any later GSApp, such as one placed in a scene after the static constructor made the
        // first, finds instance set and destroys its whole GameObject, so only one instance
        // survives.
        if (instance)
            DestroyImmediate(this.gameObject);
        else
        {
            instance = this;
            // Keeps the object across scene loads; useGUILayout = false skips the OnGUI layout
            // pass for this component.
            DontDestroyOnLoad(this);
            useGUILayout = false;
        }
    }

    public static bool IsCurrentBikeIsCoolest()
    {
        // Bike config strings have the form 'BikeId_Paint', and only the part before the first '_'
        // identifies the bike.
        return Bike.Split('_')[0] == "Bike3";
    }

    public static GSBike GetBikeSource(string bikeConfig)
    {
        if (!string.IsNullOrEmpty(bikeConfig))
        {
            // Loads the prefab Bikes/<bike id>, so 'Bike1_Default' loads Bikes/Bike1. An empty
            // name or a missing prefab falls back to the default bike.
            var asset = Resources.Load("Bikes/" + bikeConfig.Split('_')[0], typeof(GameObject)) as GameObject;

            if (asset == null)//может быть такое что мы обновили КЛ, а наш байк изменился, тогда загружаем дефолтный байк
            {
                return GetDefaultBikeSource();
            }

            return asset.GetComponent<GSBike>();
        }
        else
        {
            return GetDefaultBikeSource();
        }
    }

    private static GSBike GetDefaultBikeSource()
    {
        var asset = Resources.Load("Bikes/" + _defaultBike.Split('_')[0], typeof(GameObject)) as GameObject;
        return asset.GetComponent<GSBike>();
    }

    public static GSBike GetBikeSource()
    {
        return GetBikeSource(Bike);
    }

    public static GSBikePaint GetPaintSource()
    {
        return GetPaintSource(Bike);
    }

    public static GSBikePaint GetPaintSource(string bikeConfig)
    {
        string[] components = bikeConfig.Split('_');

        // A config that contains '_' is used whole as the paint resource name, as in
        // BikePaints/Bike1_Default; a bare bike id asks GSBikePaint for that bike's default paint
        // name.
        return Resources.Load("BikePaints/" + (components.Length > 1 ? bikeConfig : GSBikePaint.GetDefaultPaintNameForBike(bikeConfig)), typeof (GSBikePaint)) as GSBikePaint;
    }

    /// <summary>
    /// This is an instance method because the coroutine must run on a live MonoBehaviour; reach it
    /// through Instance.
    /// </summary>
    public void SmoothTimeScale(float targetScale, float duration)
    {
        StartCoroutine(smoothTimeScale(targetScale, duration));
    }

    private System.Collections.IEnumerator smoothTimeScale(float targetScale, float duration)
    {
        float start = Time.timeScale;
        // Elapsed time comes from realtimeSinceStartup, not scaled time, so the fade lasts
        // duration real seconds even while the time scale it changes approaches zero.
        float elapsed = 0f, startTime = Time.realtimeSinceStartup;

        while (elapsed < duration)
        {
            // Linear blend: going from 1 to 0 over 0.5 s, the scale is 0.5 after 0.25 s. A
            // duration of zero or less skips the loop and sets the target at once.
            Time.timeScale = Mathf.Lerp(start, targetScale, elapsed / duration);
            yield return 0;
            elapsed = Time.realtimeSinceStartup - startTime;
        }

        print("smooth time scale");

        // The last lerp inside the loop stops short of the target, so the target is set exactly
        // here.
        Time.timeScale = targetScale;
    }

#region Show updates
    public static int LaunchCount
    {
        // A key read without a default returns 0 when absent. These launch setters save
        // PlayerPrefs immediately.
        get { return PlayerPrefs.GetInt("launchCount"); }
        set
        {
            PlayerPrefs.SetInt("launchCount", value);
            PlayerPrefs.Save();
        }
    }

    public static int TotalLaunches
    {
        get { return PlayerPrefs.GetInt("TotalLaunches", 0); }
        set
        {
            PlayerPrefs.SetInt("TotalLaunches", value);
            PlayerPrefs.Save();
        }
    }

    public static int TotalLaunchesSinceUpdate
    {
        get { return PlayerPrefs.GetInt("TotalLaunchesSinceUpdate2"); }
        set
        {
            PlayerPrefs.SetInt("TotalLaunchesSinceUpdate2", value);
            PlayerPrefs.Save();
        }
    }

    public static int TotalLaunchesSinceOctoberUpdate
    {
        get { return PlayerPrefs.GetInt("TotalLaunchesSinceOctoberUpdate"); }
        set
        {
            PlayerPrefs.SetInt("TotalLaunchesSinceOctoberUpdate", value);
            PlayerPrefs.Save();
        }
    }

    public static int TotalUpdateShow
    {
        get { return PlayerPrefs.GetInt("TotalUpdateShow"); }
        set
        {
            PlayerPrefs.SetInt("TotalUpdateShow", value);
            PlayerPrefs.Save();
        }
    }

    public static bool HasEverLoggedInFb
    {
        get { return PlayerPrefs.GetInt("HasEverLoggedInFb") == 1; }
        set
        {
            // The bonus is granted only on the change from unset to true: 200 coins go to the
            // session tally and to Moneys, which saves and broadcasts. Setting it to true again
            // grants nothing.
            if (!HasEverLoggedInFb && value)
            {
                TX3_session_item.coins_earned += 200;
                Moneys += 200;
            }

            PlayerPrefs.SetInt("HasEverLoggedInFb", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool HasEverGPlusOne
    {
        get { return PlayerPrefs.GetInt("HasEverGPlusOne") == 1; }
        set
        {
            if (!HasEverGPlusOne && value)
            {
                // Same one-time pattern, with an 800-coin bonus.
                TX3_session_item.coins_earned += 800;
                Moneys += 800;
            }

            PlayerPrefs.SetInt("HasEverGPlusOne", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool HasEverLoggedInGameNetwork
    {
        get { return PlayerPrefs.GetInt("HasEverLoggedInGameNetwork", 0) == 1; }
        set
        {
            // Same one-time 200-coin grant as the other social flags; the flag is written after
            // the grant.
            if (!HasEverLoggedInGameNetwork && value)
            {
                TX3_session_item.coins_earned += 200;
                Moneys += 200;
            }
            PlayerPrefs.SetInt("HasEverLoggedInGameNetwork", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool HasEverLiked
    {
        get { return PlayerPrefs.GetInt("HasEverLiked") == 1; }
        set
        {
            if (!HasEverLiked && value)
            {
                TX3_session_item.coins_earned += 200;
                Moneys += 200;
            }
            PlayerPrefs.SetInt("HasEverLiked", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool HasEverRated
    {
        get { return PlayerPrefs.GetInt("HasEverRated") == 1; }
        set
        {
            if (!HasEverRated && value)
            {
                TX3_session_item.coins_earned += 200;
                Moneys += 200;
            }
            PlayerPrefs.SetInt("HasEverRated", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool HasEverSubscribedYoutube
    {
        get { return PlayerPrefs.GetInt("HasEverSubscribedYoutube") == 1; }
        set
        {
            if (!HasEverSubscribedYoutube && value)
            {
                TX3_session_item.coins_earned += 200;
                Moneys += 200;
            }
            PlayerPrefs.SetInt("HasEverSubscribedYoutube", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool HasEverInvitedFriend
    {
        get { return PlayerPrefs.GetInt("HasEverInvitedFriend") == 1; }
        set
        {
            if (!HasEverInvitedFriend && value)
            {
                TX3_session_item.coins_earned += 200;
                Moneys += 200;
            }
            PlayerPrefs.SetInt("HasEverInvitedFriend", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool HasDefaultControlChoised
    {
        get { return PlayerPrefs.GetInt("HasDefaultControlChoised") == 1; }
        set { PlayerPrefs.SetInt("HasDefaultControlChoised", value ? 1 : 0); }
    }

    public static bool HasEverTutorialShow
    {
        get { return PlayerPrefs.GetInt("HasEverTutorialShow") == 1; }
        set { PlayerPrefs.SetInt("HasEverTutorialShow", value ? 1 : 0); }
    }

    public static bool ShouldAddMoreCoinsAppear
    {
        // Due on launch 5 and then every 25 launches: 5, 30, 55 and so on.
        get { return TotalLaunches == 5 || (TotalLaunches > 5 && (TotalLaunches - 5) % 25 == 0); }
    }

    public static bool ShouldFacebookTipAppear
    {
        get
        {
            // Shown while auto-connect is off, on every launch up to 3 (including a missing count
            // of 0), then on launches 6, 9, 12 and so on.
            return !FacebookAutoConnect &&
                   (TotalLaunches <= 3 || (TotalLaunches > 3 && (TotalLaunches - 3) % 3 == 0));
        }
    }

    public static bool ShouldGameNetworkTipAppear
    {
        // Same launch schedule as the tip above, shown only while the player is not logged in to
        // the game network.
        get { return !Social.IsGameLoggedIn && (TotalLaunches <= 3 || (TotalLaunches > 3 && (TotalLaunches - 3) % 3 == 0)); }
    }

    public static bool ShouldShowSkipTip
    {
        get
        {
            // Reads the profile race count, so the tip stops once three races are recorded.
            return TotalRaces < 3;
        }
    }

    public static bool ShouldShowTeaser
    {
        get { 
			return false;
		}

    }

    public static bool GameClicked(LinkInfo linkInfo)
    {
        // Only the presence of the per-market key matters; ClickGame writes it with the value 1.
        return PlayerPrefs.HasKey(string.Format("clicked-{0}", linkInfo.marketId));
    }

    public static void ClickGame(LinkInfo linkInfo)
    {
        PlayerPrefs.SetInt(string.Format("clicked-{0}", linkInfo.marketId), 1);
    }
#endregion
    public static int FacebookInviteCount
    {
        get { return PlayerPrefs.GetInt("FacebookInviteCount"); }
        set
        {
            PlayerPrefs.SetInt("FacebookInviteCount", value);
            PlayerPrefs.Save();
        }
    }

    public static bool FacebookAutoConnect
    {
        get { 
			// Any nonzero stored value counts as on; a missing key reads as 0, so the default is
			// off.
			return !(PlayerPrefs.GetInt("FacebookAutoConnect") == 0);
		}
        set
        {
            // Turning auto-connect on also sets HasEverLoggedInFb, which grants its one-time bonus
            // the first time; turning it off never clears that flag.
            HasEverLoggedInFb = HasEverLoggedInFb || value;
            PlayerPrefs.SetInt("FacebookAutoConnect", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static string Bike
    {
        get
        {

            // An empty stored bike falls back to _defaultBike.
            if (string.IsNullOrEmpty(UserProfile.CurrentBike))
                return _defaultBike;
            return UserProfile.CurrentBike;
        }
        set
        {
            print("Save bike " + value);
            UserProfile.CurrentBike = value;
            UserProfile.Save();

            // The message carries the value read back from the profile after it was saved.
            Messenger<string>.Invoke("BikeChanged", UserProfile.CurrentBike);
        }
    }

    public static string Character
    {
        get
        {
            // An empty stored outfit falls back to the default set for the current sale mode.
            if (string.IsNullOrEmpty(UserProfile.GetCurrentItemsString()))
                return _defaultCharacterSet;
            return UserProfile.GetCurrentItemsString();
        }
        set
        {
            print("Save character " + value);

            UserProfile.SetCurrentItems(value);
            UserProfile.Save();

            // Refreshes the cached parts so that CharacterParts matches the new outfit.
            UpdateCharacterParts();
        }
    }

    public static string[] CharacterParts
    {
        get
        {
            // Split always returns at least one element, so after the first fill the cache is
            // refreshed only by the Character setter.
            if (characterParts.Length <= 0)
                UpdateCharacterParts();

            return characterParts;
        }
    }

    private static void UpdateCharacterParts()
    {
        characterParts = GSApp.Character.Split('|');
    }
}
