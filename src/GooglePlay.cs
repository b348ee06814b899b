/*
 * Connects the game to Google Play Games through the Prime31 plugin, behind the ISocialGameNetwork
 * interface. The constructor initializes the plugin and hooks private handlers to GPGManager's
 * static events. Each construction subscribes again, so Create hands back one cached instance.
 * When a screen needs sign-in first, its method raises a flag on Social and calls authenticate. On
 * success, OnGameLoginSucceed checks the quest, leaderboard and achievements flags in that order,
 * opens the first one raised and clears it. Player ids carry a prefix, and the friend id list is
 * fetched once and then served from memory.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

/// <summary>
/// Google play services integration.
/// </summary>
public class GooglePlay : ISocialGameNetwork {
    private const string GPGSId = "YOUR_GOOGLE_PLAY_CLIENT_ID.apps.googleusercontent.com";
    private const string GPGSLeaderboardId = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// Prepended by FormatId to the signed-in user's id and to every friend id.
    /// </summary>
    private const string GPGSPrefix = "GP:";

    private SocialUserInfo socialUserInfo;
    /// <summary>
    /// Shared by every Create call and never reset in this class.
    /// </summary>
    private static ISocialGameNetwork instance;

    /// <summary>
    /// Stays null until the first score load completes; after that, GetFriendsId returns this same
    /// list without asking the plugin again.
    /// </summary>
    private List<string> _friendsIds;
    private string questTitles = string.Empty;
    public GooglePlay()
    {
        // Start Google Play Services
        PlayGameServices.init(GPGSId, true, true, true);

        // Listen for authentication events
        Prime31.GPGManager.authenticationSucceededEvent += OnGameLoginSucceed;
        Prime31.GPGManager.authenticationFailedEvent += OnGameLoginFailed;

        // The quest and event handlers below mostly log and show messages; only the milestone
        // reward changes game state, by adding money.
        Prime31.GPGManager.questClaimedRewardsForQuestMilestoneEvent += questClaimedRewardsForQuestMilestoneEvent;
        Prime31.GPGManager.questCompletedEvent += questCompletedEvent;
        Prime31.GPGManager.questListLauncherAcceptedQuestEvent += questListLauncherAcceptedQuestEvent;
        Prime31.GPGManager.allEventsLoadedEvent += allEventsLoadedEvent;
    }

 

    #region ISocialGameNetwork implementation

    public event Action OnLoginSuccess;
    public event Action<string> OnLoginFailed;


    public static ISocialGameNetwork Create()
    {
        
        // The first call builds the instance, which initializes the plugin and subscribes the
        // handlers; later calls return that instance unchanged.
        return instance ?? (instance = new GooglePlay());
    }

    public void Login()
    {
        // When already signed in, Login opens the leaderboard; otherwise it only starts
        // authentication, whose result arrives in OnGameLoginSucceed or OnGameLoginFailed.
        if(IsSignedIn)
        {
            PlayGameServices.showLeaderboard(GPGSLeaderboardId);
        }
        else
        {
            PlayGameServices.authenticate();
        }
    }

    public void ShowLeaderBoard()
    {
        if (IsSignedIn)
        {
            Prime31.PlayGameServices.showLeaderboard(GPGSLeaderboardId);
        }
        else
        {
            // Records the request so OnGameLoginSucceed can open the leaderboard once
            // authentication succeeds.
            Social.leaderboardSignIn = true;
            PlayGameServices.authenticate();
        }
    }

    public void ShowQuests()
    {
        PlayGameServices.showQuestList();
    }

    private void OnGameLoginSucceed(string userId)
    {

        Debug.Log("ONLOGINSUCEED");

        PlayServicesEvents.init();
        // Resets the persisted failure counter that OnGameLoginFailed increments.
        PlayerPrefs.SetInt("GOOGLEPLAYSIGNINFAIL", 0);
        PlayerPrefs.Save();
        GSApp.HasEverLoggedInGameNetwork = true;
        // The stored id carries the prefix; for example, user 123 becomes GP:123.
        socialUserInfo = new SocialUserInfo(string.Empty);
        socialUserInfo.Id = FormatId(userId);


        // Only the first raised flag is handled per sign-in, and it is cleared after its screen is
        // opened. The leaderboard case goes through Login, which takes its signed-in branch if
        // IsSignedIn now reports true.
        if (Social.questSignIn)
        {
            ShowQuests();
            Social.questSignIn = false;
        }
        else if (Social.leaderboardSignIn)
        {
            Login();
            Social.leaderboardSignIn = false;
        }
        else if (Social.achievementsSignIn)
        {
            ShowAchievements();
            Social.achievementsSignIn = false;
        }

        // Listeners are told only after any pending screen has been opened.
        if (OnLoginSuccess != null)
            OnLoginSuccess();
        
    }

    private void OnGameLoginFailed(string message)
    {
        // Drops a pending quest request and persists the failure count, so the count carries
        // across sessions until the next successful sign-in resets it.
        Social.questSignIn = false;
        int failCount = PlayerPrefs.GetInt ("GOOGLEPLAYSIGNINFAIL", 0);
        failCount += 1;
        PlayerPrefs.SetInt("GOOGLEPLAYSIGNINFAIL", failCount);
        PlayerPrefs.Save();

        if (OnLoginFailed != null)
            OnLoginFailed(message);
    }

    private string FormatId(string id)
    {
        return GPGSPrefix + id;
    }

    public void ShowAchievements()
    {
        if (IsSignedIn)
        {
            PlayGameServices.showAchievements();
        }
        else
        {
            // Records the request so OnGameLoginSucceed opens the achievements after sign-in.
            Social.achievementsSignIn = true;
            PlayGameServices.authenticate();

        }
        
    }

    public void Logout()
    {
        
    }

    public void PostScores(int scores)
    {
        PlayGameServices.submitScore(GPGSLeaderboardId, scores, string.Empty);

    }

    public void GetFriendsId(Action<List<string>> onComplete)
    {
		if (_friendsIds != null) {
			onComplete(_friendsIds);
			return;
		}

        // Declared before assignment so the anonymous method can refer to itself and unsubscribe
        // after its first call.
        Action<List<GPGScore>> dGetFriendsId=null;

        dGetFriendsId = delegate(List<GPGScore> scores) { 
			Prime31.GPGManager.loadScoresSucceededEvent-=dGetFriendsId;
			// A fresh list, filled with a prefixed id for every returned score, becomes the cache
			// for later calls.
			_friendsIds= new List<string>();
			
			foreach (GPGScore score in scores)
				_friendsIds.Add(FormatId(score.playerId));
			
			onComplete(_friendsIds);

		};

		Prime31.GPGManager.loadScoresSucceededEvent+=dGetFriendsId;

        PlayGameServices.loadScoresForLeaderboard(GPGSLeaderboardId, GPGLeaderboardTimeScope.AllTime, true, true);
    }

    /// <summary>
    /// Asks the plugin on every read; nothing is cached here.
    /// </summary>
    public bool IsSignedIn
    {
        get {return PlayGameServices.isSignedIn();}
    }

    public SocialUserInfo User
    {
        get { return socialUserInfo; }
    }

    void questClaimedRewardsForQuestMilestoneEvent(GPGQuestMilestone milestone)
    {
        // int.Parse throws a FormatException if the reward data isn't a plain integer, and then no
        // money is added and no message is shown.
        int data = int.Parse(milestone.rewardData);
        Debug.Log("questClaimedRewardsForQuestMilestoneEvent");
        Debug.Log("]]]]]]]] " + milestone.rewardData);
        Debug.Log("]]]]]]]] " + data);

        // For example, reward data "50" adds 50 to GSApp.Moneys.
        GSApp.Moneys += data;

        UI.instance.Message(Localizator.Get(LocalizatorStrings.GoogleQuestCompleteTitle), Localizator.Get(LocalizatorStrings.GoogleQuestCompleteBody));

        Utils.logObject(milestone);
    }

    void questCompletedEvent(GPGQuest quest)
    {
        Debug.Log("questCompletedEvent");
        Debug.Log("]]]]]]]] " + quest.name);
        Utils.logObject(quest);

        // Logs the current milestone's progress, for example "3 out of 10 events".
        Debug.Log(" ~~~~~~~~~~~~~~~~~~~ you have finished " + quest.currentMilestone.currentCount + " out of " + quest.currentMilestone.targetCount + " events");

        
    }

    void allEventsLoadedEvent(List<GPGEvent> events)
    {
        Utils.logObject(events);
    }

    void questListLauncherAcceptedQuestEvent(GPGQuest quest)
    {
        Debug.Log("]]]]]]]]]]]]]questListLauncherAcceptedQuestEvent " + quest.name);

        UI.instance.Message(Localizator.Get(LocalizatorStrings.GoogleQuestAcceptMsgTitle), Localizator.Get(LocalizatorStrings.GoogleQuestAcceptMsgP1) + " \"" + quest.name + "\" " + Localizator.Get(LocalizatorStrings.GoogleQuestAcceptMsgP2));

        Utils.logObject(quest);
    }

    #endregion
}
