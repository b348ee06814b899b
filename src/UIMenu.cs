/*
 * Main menu. Activate hides the feature offer, refreshes the coin count, removes the game center
 * button and starts a delayed notification check. OnEnable and OnDisable come in pairs: the first
 * syncs the social buttons to the current login state and subscribes to money, login and
 * connection-failure events, and the second unsubscribes. The same pair starts and stops a polling
 * coroutine that shows or hides the one-time coin badges. The remaining methods are button
 * handlers that forward to UI.instance, Social or the store.
 */
using UnityEngine;
using System.Collections;

public class UIMenu : MonoBehaviour
{
	public UIButton scores;
	public UIButton facebook;
	public UIButton facebookLike;
	public UIButton facebookInvite;
	public UILabel moneys;

	public GameObject NotificationCounting;

	public UIButton NotificationButton;
	public UILabel NotificationsCount;

	public UIButton exitButton;
	public UIButton gameCenter;
    public UIButton playServices;
    public UIButton playServicesLeaderboard;
    public UIButton playServicesAchievements;
    public UIButton playServicesQuest;
    public UIButton googleFeatureOffer;

    public GameObject facebookMoney;
    public GameObject gameNetworkMoney;
    public GameObject facebookLikeMoney;
    public GameObject facebookInviteMoney;
    public GameObject GPlusMoney;

    private bool isPlayServiceOpen = false;
    private bool wasSignedIn = false;

	public UIGrid TopRightBarGrid;

	private void Activate()
	{
        // The offer stays hidden until the delayed check in CheckNotifications decides whether to
        // show it.
        this.googleFeatureOffer.gameObject.SetActive(false);
        print("^^^^^^^^^^^^^ Menu active");
        UpdateMoney();
		StartCoroutine(CheckNotifications());
		
		if (gameCenter)
		{
			// The field is cleared after destroying the button, so later activations skip this
			// block.
			Destroy(gameCenter.gameObject);
			gameCenter = null;
		}
	}

	private IEnumerator CheckNotifications()
	{
		// Waits two seconds before querying. The callback then sets the offer button, the
		// notification button and the counter.
		yield return new WaitForSeconds(2);
		
		NotificationController.CheckUpdate(() => {

            if(GoogleFeatureCheck.isFeature && ProductInfo.Instance.IsShowAd)
            {
                googleFeatureOffer.gameObject.SetActive(true);
            }
            else
            {
                googleFeatureOffer.gameObject.SetActive(false);
            }

            // The button appears only when there is at least one notification, and the counter
            // only for a positive NewCount. For example, 3 notifications with 0 new shows the
            // button without a counter. Each reference is null-checked, so an unset one is
            // skipped.
            if (NotificationController.Notifications.Count > 0 && NotificationButton != null)
			{
				NotificationButton.gameObject.SetActive(true);
				// если новых нет - скрыть счетчик
				if (NotificationController.NewCount > 0 && NotificationCounting != null && NotificationsCount != null)
				{
					NotificationCounting.SetActive(true);
					NotificationsCount.text = NotificationController.NewCount.ToString();
				}
				else if (NotificationCounting != null && NotificationsCount != null)
				{
					NotificationCounting.SetActive(false);
					NotificationsCount.text = string.Empty;
				}
			}
			else if (NotificationButton != null)
			{
				NotificationButton.gameObject.SetActive(false);
			}
		});
	
	}
	
	private void OnEnable()
	{
        print("Menu enable");
		// The handlers are unsubscribed while the menu is disabled, so login changes from that
		// time are picked up here before subscribing again.
		OnFacebookConnect();
        OnGooglePlayConnect();

		TopRightBarGrid.Reposition();

		Messenger.AddListener("MoneysChanged", UpdateMoney);
		
		Social.Network.OnLoginSuccess += OnFacebookConnect;
        Social.GameNetwork.OnLoginSuccess += OnGooglePlayConnect;

        SocialMonoBehaviour.OnConnectionCheckFail += NoInternetConnection;

		// Started by name so that StopCoroutine with the same name in OnDisable can stop it. Unity
		// stops only string-started coroutines that way.
		StartCoroutine("checkButtons");
	}
	
	private void OnDisable()
	{
		// Every subscription made in OnEnable is removed here, so handlers don't pile up across
		// enables.
		Messenger.RemoveListener("MoneysChanged", UpdateMoney);
		
		Social.Network.OnLoginSuccess -= OnFacebookConnect;
        Social.GameNetwork.OnLoginSuccess -= OnGooglePlayConnect;

        SocialMonoBehaviour.OnConnectionCheckFail -= NoInternetConnection;

		StopCoroutine("checkButtons");
	}

    void NoInternetConnection()
    {
        UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.NoInternet), null);
    }
	
	private void GetMoreCoins()
	{
        GALocal.setIAPLocation(GALocal.Shops.MainMenu);
		UI.instance.GetMoreCoins();
	}
	
	private void Upgrade()
	{
        GALocal.CharacterShopFromMenu = true;
        UI.instance.ShowCustomization(false);
	}

    void UpgradeBike()
    {
        GALocal.BikeShopFromMenu = true;
        UI.instance.ShowBikeCustomization(false);
    }
	
	private void OnFacebookConnect()
	{
		// When logged out, only the login button shows. When logged in, only the like button
		// shows. The invite button stays hidden either way, and the bar is repositioned because
		// its visible children changed.
		var isFb = Social.IsLoggedIn;
		facebook.gameObject.SetActive(!isFb);
		facebookLike.gameObject.SetActive(isFb);
		facebookInvite.gameObject.SetActive(false);
		 
		TopRightBarGrid.Reposition();
	}

    void OnGooglePlayConnect()
    {
        var isGp = Social.IsGameLoggedIn;

        // Being logged in swaps the sign-in button for the leaderboard and achievements buttons.
        // Being logged out does the reverse.
        if(isGp)
        {
            playServices.gameObject.SetActive(false);
            playServicesLeaderboard.gameObject.SetActive(true);
            playServicesAchievements.gameObject.SetActive(true);
        }
        else
        {
            playServices.gameObject.SetActive(true);
            playServicesLeaderboard.gameObject.SetActive(false);
            playServicesAchievements.gameObject.SetActive(false);
        }

        TopRightBarGrid.Reposition();
    }
	
	private IEnumerator checkButtons()
	{
		// Runs every half second while the menu is enabled. Each coin badge shows only while its
		// one-time action hasn't been done, and the like and invite badges are always hidden.
		while(true)
		{
			if (facebookMoney != null)
			{
				facebookMoney.SetActive(!GSApp.HasEverLoggedInFb);
			}
			
			if (facebookLikeMoney != null)
			{
				facebookLikeMoney.SetActive(false);
			}
			
			if (facebookInviteMoney != null)
			{
				facebookInviteMoney.SetActive(false);
			}
			
			if (gameNetworkMoney != null)
			{
				gameNetworkMoney.SetActive(!GSApp.HasEverLoggedInGameNetwork);
			}

            if (GPlusMoney != null)
            {
                GPlusMoney.SetActive(!GSApp.HasEverGPlusOne);
            }
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private void GameNetworkLogin()
	{
        // SkipNextFocusCount is set before each call that opens an outside screen, here and in the
        // handlers below.
        AdMob.SkipNextFocusCount = true;
		Social.LoginGame();
	}
	
	private void ShowLeaderBoard()
	{
        AdMob.SkipNextFocusCount = true;
		Social.ShowLeaderBoard();
	}
	
	private void PlayServiceAchievements()
	{
        AdMob.SkipNextFocusCount = true;
		Social.ShowAchievements();
	}

    void PlayServiceDrawer()
    {
        // Toggles the three game-service buttons regardless of login. OnGooglePlayConnect later
        // sets the leaderboard and achievements buttons by login state without changing this flag.
        this.isPlayServiceOpen = !this.isPlayServiceOpen;

        playServicesLeaderboard.gameObject.SetActive(this.isPlayServiceOpen);
        playServicesAchievements.gameObject.SetActive(this.isPlayServiceOpen);
        playServicesQuest.gameObject.SetActive(this.isPlayServiceOpen);

        TopRightBarGrid.Reposition();
    }
	
	private void GMGOpen()
	{
		UI.instance.ShowGMG();
	}
	
	private void ShowScores()
	{
		UI.instance.ShowScores();
	}
	
	private void ShowUpgrade()
	{
        GALocal.BikeShopFromMenu = true;
        GALocal.CharacterShopFromMenu = true;
        UI.instance.ShowUpgrade();
	}
	
	private void ShowNotifications()
	{
		UI.instance.ShowNotifications();
	}

    void Play()
    {
        UI.instance.ShowPackages();
    }
	
	private void ShowExitDialog()
	{
		// Quits at once, with no confirmation.
		Application.Quit();
	}

    private void ShowQuests()
    {
        print("!!!!!!!!!! ShowQuests");
        // When not logged in to the game network, the plugin is signed out and initialised again
        // before quests are requested.
        if (!Social.IsGameLoggedIn)
        {
            print("!!!!!!!!!! ShowQuests wasSignedIn");
            Prime31.PlayGameServices.signOut();
            Prime31.PlayGameServices.init("YOUR_PLAY_GAMES_CLIENT_ID.apps.googleusercontent.com", false, true, true);
            this.wasSignedIn = false;
        }
        Social.ShowQuests();
    }
	
	public void  UpdateMoney()
	{
		// Runs on Activate and on each MoneysChanged message while the menu is enabled.
		moneys.text = GSApp.Moneys.ToString();
	}

    public void GPlusOne()
    {
        Application.OpenURL("market://details?id=com.fennerel.tx3");
        // Marks the action done as soon as the store page opens, so checkButtons hides GPlusMoney
        // on its next pass.
        GSApp.HasEverGPlusOne = true;
    }

    public void GoogleFeature()
    {
        UI.instance.ShowUnlockGoogleFeature();    
    }

    public void Video(){
		VidoeCheck.showVideo();
	}
	
	private void FacebookLogin()
	{
		Social.Login();
	}
	
	private void Like()
	{
		Social.Like();
	}
	
	private void Invite()
	{
		Social.Invite();
	}

    protected void OnApplicationFocus(bool focus)
    {
        // Regaining focus re-reads the game-network login state, which may have changed while
        // another app was in front.
        if (focus)
        {
            this.OnGooglePlayConnect();
        }
    }
}
