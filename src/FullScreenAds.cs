/*
 * Keeps one persistent Unity object that starts the ad SDKs, turns a cached per-country server
 * answer into a list of up to four network names, and shows interstitials from that list in turn.
 * initFullScreen or ParseRespond must run first to fill AdInfos and pick currentAds; until then
 * every show falls back to StartApp. Each showFullScreen call shows the network at the current
 * slot, advances index, then preloads the network for the next slot. SDK callbacks set the shared
 * didXLoad flags, which decide whether a network is shown or replaced by the StartApp fallback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FullScreenAds : MonoBehaviour,IRevMobListener
{
	public const int FOCUS_AD = 1;
	public const int EXIT_AD = 2;
	public const int FINISH_LEVEL_AD = 3;
	public const int GALVETIA_FAIL = 4;

	/// <summary>
	/// Passed to RevMob.Start in Awake, keyed by platform name.
	/// </summary>
	private static readonly Dictionary<string,string> appIds = new Dictionary<string,string> () {
		{ "Android", "YOUR_REVMOB_APP_ID" },
	};
	public static bool shouldShowFullScreen = false;
	public static bool isShowingFullScreenAd = true;
	private static string[] countries=null;
	
	
	private static string[] networks=null;

	public static string userCountry=string.Empty;

	private static bool isExit = false;

	public static FullScreenAds _sharedApp;
	/// <summary>
	/// Counts shows; index % 4 picks which of the four network slots is used, e.g. after five shows
	/// index is 5 and slot 1 is used.
	/// </summary>
	private static int index=0;

	public static int finishCount = 0;

	/// <summary>
	/// One entry per country from the server answer; the last entry is the fallback when no country
	/// matches.
	/// </summary>
	static AdInfo[] AdInfos = null;

	/// <summary>
	/// Readiness flags: loadAds clears a flag before requesting, the network's callback sets it,
	/// and showFullScreen only shows that network while it is true.
	/// </summary>
	static bool didAdmobLoad=false;
	static bool didAppLovinLoad = false;
	static bool didFBLoad=false;

	static bool didRevmobLoad = false;

	/// <summary>
	/// Set whenever AdInfos is set, because ParseRespond always calls loadCurrentNetworks and Split
	/// returns at least one entry.
	/// </summary>
	private static AdInfo currentAds=null;

	/// <summary>
	/// Lets ParseRespond start the first preload only once, so later parses do not start another
	/// request.
	/// </summary>
	private static bool isFirstRun=true;

	private static RevMob revmob;
	private static RevMobFullscreen revmobFullscreen;

	public static GameObject _gameObject;
	public FullScreenAds () {}

	/// <summary>
	/// Loading the prefab creates an instance whose Awake fills _sharedApp, so the getter returns
	/// it on the same call.
	/// </summary>
	public static FullScreenAds SharedApp 
	{
		get 
		{
			if(!_sharedApp)
			{				
				Instantiate(Resources.Load("FullScreenAds", typeof(FullScreenAds)));
			}
			
			return _sharedApp;
		}
	}

	void Awake () 
	{
		// Only the first instance becomes the shared one and survives scene loads; any later copy
		// destroys itself, so the SDKs are not started twice.
		if( _sharedApp == null)
		{
			_sharedApp = this;
			DontDestroyOnLoad(this);
			_gameObject = gameObject;
			
			if (ProductInfo.Instance.IsShowAd) {
				
				
				AppLovin.InitializeSdk ();
				AppLovin.SetSdkKey ("YOUR_APPLOVIN_SDK_KEY");
				// AppLovin and RevMob deliver their callbacks as messages to the object named
				// here, which is how onAppLovinEventReceived and the listener methods below get
				// called.
				AppLovin.SetUnityAdListener ("FullScreenAds");
				Debug.Log ("*************** FullScreenAds Awake");
				StartApp.StartAppWrapper.init ();
				FBAdPluing.init ();
				revmob = RevMob.Start (appIds, "FullScreenAds");
				StartApp.StartAppWrapper.loadAd();
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void Start () 
	{
	}

	void OnEnable() 
	{
		// Paired with the removals in OnDisable so a disabled or destroyed instance leaves no
		// handler behind.
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceiveAdEventAdmob;

	}
	
	void OnDisable() 
	{
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceiveAdEventAdmob;
	}


	/// <summary>
	/// Chooses the action by what the link text contains: a web link opens in the browser, a
	/// startapp link shows a StartApp offer wall.
	/// </summary>
	public static void openGMGLink(string ID)
	{
		print ("$$$$$$$$$$$$ openGMGLink " + GMGLinkCheck.GMG_LINK);
		if (GMGLinkCheck.GMG_LINK.Contains ("http")) {
			Application.OpenURL(GMGLinkCheck.GMG_LINK);
		}else if(GMGLinkCheck.GMG_LINK.Contains("mobilecore")){
		}else if(GMGLinkCheck.GMG_LINK.Contains("startapp")){
			StartApp.StartAppWrapper.loadAd(StartApp.StartAppWrapper.AdMode.OFFERWALL);
			StartApp.StartAppWrapper.showAd();
		}
	}

	/// <summary>
	/// Picks the AdInfo whose country equals the saved CountryCode, defaulting to XX when none is
	/// saved. Each non-matching entry sets the last entry, so with no match the last entry is used:
	/// with entries US, DE, XX and code FR, currentAds ends as XX.
	/// </summary>
	private static void loadCurrentNetworks()
	{
		print ("!!!!!!!!!!!!!!!!!!!!!!!! start loadCurrentNetworks");
		userCountry = PlayerPrefs.GetString("CountryCode", "XX");
		print ("!!!!!!!!!!!!!!!!!!!!!UserCountry Show is " + userCountry);

		if (AdInfos != null) {

			for (int i = 0; i < AdInfos.Length; i++) {
				if (AdInfos [i].GetCountry ().Equals (userCountry)) {
					currentAds = AdInfos [i];
					break;
				} else {
					currentAds = AdInfos [AdInfos.Length - 1];
				}
			}
		} else {
			print ("!!!!!!!!!!!!!!!!!!!!!!!! no adInofs");
		}


	}

	/// <summary>
	/// Preloads the network at the current slot so it is ready for the next showFullScreen; names
	/// not listed here, including the no-data case, start no preload. Clearing the flag first keeps
	/// an earlier load from counting as this one.
	/// </summary>
	private static void loadAds()
	{
		print ("!!!!!!!!!!!!!!!!!!!!!!!! start loadAds");
		string nextAd = string.Empty;
		if (AdInfos == null) {
			nextAd = "mobilecore";
		} else {
			var current = currentAds.GetNetworks ();
			if (index % 4 == 0) {
				nextAd = current [0];
			} else if (index % 4 == 1) {
				nextAd = current [1];
			} else if (index % 4 == 2) {
				nextAd = current [2];
			} else if (index % 4 == 3) {
				nextAd = current [3];
			}

		}
		print("***************** loadAds next ad "+nextAd);
		if (nextAd.Equals ("applovin")) {
			print ("*************** loadAds load applovin");
			didAppLovinLoad = false;
			AppLovin.PreloadInterstitial ();
		} else if (nextAd.Equals ("admob")) {
			print ("!!!!!!!!!!!!!!!!!!!!!!!! loadAds load admob");
			didAdmobLoad = false;
			AdMobAndroid.requestInterstital (ProductInfo.Instance.adMobIds.AndroidFullscreen);
		}else if(nextAd.Equals("startapp")){
			print ("!!!!!!!!!!!!!!!!!!!!!!!! loadAds load startapp");
			StartApp.StartAppWrapper.loadAd();
		}else if(nextAd.Equals("revmob")){
			print("*************** loadAds load revmob");
			didRevmobLoad=false;
			revmobFullscreen = revmob.CreateFullscreen ();
		}
		print ("!!!!!!!!!!!!!!!!!!!!!!!! finish loadAds");
	}

	/// <summary>
	/// Shows the network at slot index % 4. Networks with a readiness flag fall back to StartApp
	/// when not loaded, and an empty slot or unknown name also falls back. Example: with admob,
	/// applovin, startapp, revmob and index 1, AppLovin is shown if LOADEDINTER arrived, else
	/// StartApp.
	/// </summary>
	public static void showFullScreen(int adLocation)
	{
		print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen start");
		AdMob.SkipNextFocusCount = true;
		string nextAd = string.Empty;

		if (AdInfos == null) {
			nextAd = "mobilecore";
		}else {
			var current = currentAds.GetNetworks ();
			if (index % 4 == 0) {
				nextAd = current [0];
			} else if (index % 4 == 1) {
				nextAd = current [1];
			} else if (index % 4 == 2) {
				nextAd = current [2];
			} else if (index % 4 == 3) {
				nextAd = current [3];
			}
			
		}
		print("************* showFullScreen current network "+nextAd);
		if (nextAd.Equals ("applovin")) {
			if (didAppLovinLoad) {
				print ("************** showFullScreen show applovin");
				AppLovin.ShowInterstitial ();
			} else {
				print ("*************** showFullScreen dont show applovin");
				showDefaultAd();
			}
		} else if(nextAd.Equals("galvetia")){
			print("!!!!!!!!!!!!!! show galvetia");
			GalveTia.showAd();
		}else if (nextAd.Equals ("admob")) {
			if (didAdmobLoad) {
				print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen show admob");
				AdMobAndroid.displayInterstital ();
			} else {
				print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen dont show admob");
				showDefaultAd();
			}
		}else if(nextAd.Equals("startapp")){
			print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen show startapp");
			StartApp.StartAppWrapper.showAd();
			StartApp.StartAppWrapper.loadAd();
		}else if(nextAd.Equals("fb")){
			print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen show FB");
			FBAdPluing.showAd ();
		}else if(nextAd.Equals("revmob")) {
			print("*************** showFullScreen show revmob");
			if(didRevmobLoad){
				revmobFullscreen.Show();
			}else{
				showDefaultAd();
			}
		}else {
			print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen show default mobilecore");
			showDefaultAd();
		}

		// The slot's network name is counted even when the fallback was shown.
		GALocal.countAds (nextAd, userCountry);

		// Advancing before loadAds makes the preload target the next slot rather than the one just
		// shown.
		index++;

		loadAds ();

	}

	/// <summary>
	/// StartApp is the fallback; loading again right after showing keeps an ad ready for the next
	/// fallback.
	/// </summary>
	private static void showDefaultAd(){
		print ("!!!!!!!!!!!!!!!!!!!!!!!! showDefaultAd startapp");
		StartApp.StartAppWrapper.showAd();
		StartApp.StartAppWrapper.loadAd();
	}

	/// <summary>
	/// Reads the answer saved from an earlier reply, so the network order is known before a new
	/// reply arrives; with nothing saved, AdInfos stays null and every show uses the fallback.
	/// </summary>
	public static void initFullScreen()
	{
		userCountry = PlayerPrefs.GetString ("CountryCode", "XX");
		print ("!!!!!!!!!!!!!!!!!!!!!UserCountry is " + userCountry);
		
		string ServerAnswer = PlayerPrefs.GetString ("ServerAnswer", string.Empty);
		print ("!!!!!!!!!!!!!!!!!! ServerAnswer is " + ServerAnswer);
		if (!string.IsNullOrEmpty (ServerAnswer)) {
			ParseRespond(ServerAnswer);
		}
	}

	/// <summary>
	/// Entries are separated by '*', each a country followed by network names separated by '+'. For
	/// US+admob+applovin*XX+startapp, US gets admob, applovin and two empty slots, and XX gets
	/// startapp and three empty slots. At most four networks fit per entry, since networksStr has
	/// four slots.
	/// </summary>
	public static void ParseRespond(string serverAnswer)
	{
		print ("!!!!!!!!!!!!!!!!!!!!!!!! start ParseRespond");

		string[] entries = serverAnswer.Split ('*');


		AdInfos = new AdInfo[entries.Length];
		for (int i = 0; i < entries.Length; i++) {
			AdInfos[i]=new AdInfo();
			string[] fields = entries [i].Split ('+');
			AdInfos[i].SetCountry(fields[0]);
			string[] networksStr = new string[]{string.Empty,string.Empty,string.Empty,string.Empty};
			for(int j=0;j<fields.Length-1;j++){
				networksStr[j]=fields[j+1];
			}
			AdInfos[i].SetNetworks(networksStr);
		}

		loadCurrentNetworks ();

		if (isFirstRun) {
			loadAds ();
			isFirstRun = false;
		}
	}

	private void interstitialFailedToReceiveAdEvent( string error )
	{
		print ("!!!!!!!!!!!!!!!!!!!!!!!! interstitialFailedToReceiveAdEvent admob");
		Debug.Log( "interstitialFailedToReceiveAdEvent: " + error );
		didAdmobLoad = false;
	}

	void interstitialReceiveAdEventAdmob()
	{
		print ("!!!!!!!!!!!!!!!!!!!!!!!! interstitialReceiveAdEventAdmob admob");
		didAdmobLoad = true;
	}

	/// <summary>
	/// AppLovin reports events as text; only load failure and load success change the readiness
	/// flag.
	/// </summary>
	void onAppLovinEventReceived(string ev)
	{
		print ("*********** Applovin fullscreen "+ev);
		if ( ev.Contains( "LOADINTERFAILED" ) )
		{
			didAppLovinLoad = false;
		}
		else if( ev.Contains( "LOADEDINTER" ) )
		{
			print("*********** Applovin fullscreen TRUE");
			//Interstitial has finished loading
			
			didAppLovinLoad = true;
		}
	}
	
	/// <summary>
	/// Shows StartApp instead when the FB plugin reports an error.
	/// </summary>
	void FBError(string error)
	{
		print ("!!!!!!!!!!!!!!!!!!!!!!!! FBError");
		showDefaultAd ();
	}


	/// <summary>
	/// Members required by IRevMobListener; apart from AdDidReceive and AdDidFail, which drive
	/// didRevmobLoad, they only log.
	/// </summary>
	public void SessionIsStarted()
	{
		Debug.Log(">>> Session Started");
		
	}
	
	public void SessionNotStarted(string message)
	{
		Debug.Log(">>> Session not started");
		
	}
	
	public void AdDidReceive(string revMobAdType)
	{
		Debug.Log ("*************** AdDidReceive: " + revMobAdType);
		didRevmobLoad = true;
	}
	
	public void AdDidFail(string revMobAdType)
	{
		Debug.Log ("*************** AdDidFail: " + revMobAdType);
		didRevmobLoad = false;
	}
	
	public void AdDisplayed(string revMobAdType)
	{
		Debug.Log(">>> AdDisplayed: " + revMobAdType);
	}
	
	public void UserClickedInTheAd(string revMobAdType)
	{
		Debug.Log(">>> AdClicked: " + revMobAdType);
	}
	
	public void UserClosedTheAd(string revMobAdType)
	{
		Debug.Log(">>> AdClosed: " + revMobAdType);
	}
	
	
	public void VideoLoaded()
	{
		Debug.Log(">>> VideoLoaded");
	}
	
	public void VideoNotCompletelyLoaded()
	{
		Debug.Log(">>> VideoNotCompletelyLoaded");
	}
	
	public void VideoStarted()
	{
		Debug.Log(">>> VideoStarted");
	}
	
	
	public void VideoFinished()
	{
		Debug.Log(">>> VideoFinished");
	}
	
	public void RewardedVideoLoaded()
	{
		Debug.Log(">>> RewardedVideoLoaded");
	}
	
	public void RewardedVideoNotCompletelyLoaded()
	{
		Debug.Log(">>> RewardedVideoNotCompletelyLoaded");
	}
	
	
	public void RewardedVideoStarted()
	{
		Debug.Log(">>> RewardedVideoStarted");
	}
	
	
	public void RewardedVideoFinished()
	{
		Debug.Log(">>> RewardedVideoFinished");
	}
	
	public void RewardedVideoCompleted()
	{
		Debug.Log(">>> RewardedVideoCompleted");
	}
	
	public void RewardedPreRollDisplayed()
	{
		Debug.Log(">>> RewardedPreRollDisplayed");
	}
	
	public void InstallDidReceive(string message)
	{
	}
	
	public void InstallDidFail(string message)
	{
	}
	
	public void EulaIsShown()
	{
		Debug.Log(">>> EulaShown");
	}
	public void EulaAccepted()
	{
		Debug.Log(">>> EulaAccepted");
	}
	public void EulaRejected()
	{
		Debug.Log(">>> EulaRejected");
	}
}
