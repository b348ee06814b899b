/*
 * Bridges Unity C# code to a Java class reached through AndroidJavaClass. Private static
 * forwarders call Java methods by name, turning optional settings in a Config into a JSON-like
 * string with single-quoted keys. Nested builder classes (Starter, FullScreen, FinishScreen, Icon,
 * the banner types and the Ads types) collect settings and call those forwarders. Results travel
 * the other way: Awake registers this GameObject's name with the Java side, and the public
 * DirectTapListener methods turn the strings they receive into the static C# events. Because those
 * listeners are instance methods, a component instance has to exist on an Android device for them
 * to be reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*============================================================================*/
/*------                      DirectTapPluginAndroid                      ------*/
/*============================================================================*/
public class DirectTapPluginAndroid : MonoBehaviour
{
	/// <summary>
	/// Orientation codes accepted by Config.ConvertToJSON; any other nonzero value set on
	/// Config.fullScreenOrientation is left out of the output.
	/// </summary>
	public const int FullScreenOrientationAuto = 1;
	public const int FullScreenOrientationPortrait = 2;
	public const int FullScreenOrientationLandscape = 3;
	
	/// <summary>
	/// These string values already carry their single quotes, so ConvertToJSON appends them
	/// verbatim as values; iconOrientation and iconPosition are written only when they equal one of
	/// these exact strings.
	/// </summary>
	public const string IconOrientationHorizontal = "'horizontal'";
	public const string IconOrientationVertical = "'vertical'";
	
	public const string IconPositionTop = "'top'";
	public const string IconPositionBottom = "'bottom'";
	public const string IconPositionLeft = "'left'";
	public const string IconPositionRight = "'right'";
	public const string IconPositionTopLeft = "'top-left'";
	public const string IconPositionTopRight = "'top-right'";
	public const string IconPositionBottomLeft = "'bottom-left'";
	public const string IconPositionBottomRight = "'bottom-right'";
	
	public const string BannerPositionTop = "'top'";
	public const string BannerPositionBottom = "'bottom'";
	
	/// <summary>
	/// Cause codes handed to onShowNotPossible; a cause string that fails to parse as an integer is
	/// reported as ShowErrorNoApplication.
	/// </summary>
	public const int ShowErrorNoApplication = 0;
	public const int ShowErrorGUI = 1;
	public const int ShowNoticeAppliAllInstalled = 2;
	public const int ShowNoticeNotLoaded = 3;
	
	/// <summary>
	/// Cause codes for onFailedToReceiveAds; an unparsable cause becomes GetErrorNoApplication.
	/// </summary>
	public const int GetErrorNoApplication = 0;
	public const int GetNoticeAppliAllInstalled = 2;
	
	/// <summary>
	/// Cause codes for onDismiss; an unparsable cause becomes DismissCloseButton.
	/// </summary>
	public const int DismissBackButton = 0;
	public const int DismissCloseButton = 1;
	public const int DismissFinishButton = 2;
	public const int DismissOutside = 3;
	public const int DismissOpenUrl = 4;
	public const int DismissDownload = 5;
	public const int DismissMethodCall = 6;
	
	/// <summary>
	/// Banner type codes sent to the Java calls; each banner subclass fixes one of them for its
	/// Show and its static calls.
	/// </summary>
	private const int TypeBanner = 3;
	private const int TypeLargeBanner = 4;
	private const int TypeLandscapeBanner = 5;
	
	/// <summary>
	/// Ad list type codes passed to getAds, one per Ads subclass.
	/// </summary>
	private const int TypeAdsIcon = 11;
	private const int TypeAdsRectangle = 12;
	private const int TypeAdsBanner = 13;
	private const int TypeAdsLargeBanner = 14;
	private const int TypeAdsLandscapeBanner = 15;
	
	/// <summary>
	/// Cached Java class handle, created on first use by the DirectTap property and shared by every
	/// nested class.
	/// </summary>
	private static AndroidJavaClass directTap;
	
	/// <summary>
	/// Raised from the listener methods below; with no subscriber a listener does nothing, apart
	/// from the quit logic in the finish-context handler.
	/// </summary>
	public static event Action onStartWaiting;
	public static event Action onShow;
	public static event Action<int> onShowNotPossible;
	public static event Action<int> onDismiss;
	public static event Action<List<DirectTapAd>> onReceiveAds;
	public static event Action<int> onFailedToReceiveAds;
	
	/*============================================================================*/
	/*------                       DirectTap interface                        ------*/
	/*============================================================================*/
	private static AndroidJavaClass DirectTap {
		// Creates the Java class handle lazily, so nothing touches the Java side until the first
		// forwarded call or callback.
		get {
			if (directTap == null) {
				Debug.Log("DIRECTTAP_UNITY Loading DirectTap Unity wrapper");
				directTap = new AndroidJavaClass("com.directtap.UnityWrapper");
			}
			return directTap;
		}
	}

	/// <summary>
	/// Asked, with the parsed cause, whether the app should quit when a finish screen cannot be
	/// shown; the app quits if this is unset, the cause is not an integer, or the callback throws.
	/// </summary>
	public static Func<int, bool> isQuitOnShowNotPossible;

	private void Awake () {
		// Registration happens only in an Android player, not in the editor, so in the editor no
		// callbacks are wired.
		if (Application.platform == RuntimePlatform.Android && !Application.isEditor) {
			// Renames the object to the type name and passes that name to the Java side, which the
			// log line reports as the target of its messages; the public listener methods below
			// are the receivers.
			gameObject.name = this.GetType().ToString();
			SetCallbackHandler(gameObject.name);
			Debug.Log("DIRECTTAP_UNITY Wrapper sends message to " + gameObject.name);
			
			// Keeps the receiving object alive across scene loads so later callbacks still find
			// it.
			DontDestroyOnLoad(this);
		}
	}
	
	private static void SetCallbackHandler (string handlerName) {
		DirectTap.CallStatic("setHandlerName", handlerName);
	}

	/*============================================================================*/
	/*------                     Functions accessor                           ------*/
	/*============================================================================*/
#region Accessor

	private static void Start (string applicationCode, Config config, bool testMode) {
		// A null Config sends a null JSON argument; a Config with nothing set sends an empty
		// string, because ConvertToJSON returns string.Empty. ShowIcon, ShowBanner and Get follow
		// the same rule.
		string json = null;
		if (config != null) {
			json = config.ConvertToJSON();
		}
		DirectTap.CallStatic("start", applicationCode, json, testMode);
	}
	
	private static void ShowFullScreen (bool useListener, bool noWait) {
		DirectTap.CallStatic("showFullScreen", useListener, noWait);
	}
	
	private static void ShowFinishScreen (bool useListener, bool noWait) {
		DirectTap.CallStatic("showFinishScreen", useListener, noWait);
	}
	
	/// <summary>
	/// Shared by FullScreen.Dismiss, which passes false, and FinishScreen.Dismiss, which passes
	/// true; the flag is the only difference between the two.
	/// </summary>
	private static void DismissFullScreen (bool onFinish) {
		DirectTap.CallStatic("dismissFullScreen", onFinish);
	}
	
	private static void ShowIcon (Config config) {
		string json = null;
		if (config != null) {
			json = config.ConvertToJSON();
		}
		DirectTap.CallStatic("showIcon", json);
	}
	
	private static void DismissIcon () {
		DirectTap.CallStatic("dismissIcon");
	}
	
	private static void MakeIconVisible (bool visible) {
		DirectTap.CallStatic("makeIconVisible", visible);
	}

	/// <summary>
	/// The position is sent as given, without the set check ConvertToJSON applies to iconPosition.
	/// </summary>
	private static void ChangeIconPosition (string iconPosition) {
		DirectTap.CallStatic("changeIconPosition", iconPosition);
	}

	private static void RefreshIcon () {
		DirectTap.CallStatic("refreshIcon");
	}

	/// <summary>
	/// Each banner subclass passes its own fixed code here and to its static Dismiss, MakeVisible,
	/// ChangePosition and Refresh calls.
	/// </summary>
	private static void ShowBanner (int typeBanner, Config config) {
		string json = null;
		if (config != null) {
			json = config.ConvertToJSON();
		}
		DirectTap.CallStatic("showBanner", typeBanner, json);
	}
	
	private static void DismissBanner (int typeBanner) {
		DirectTap.CallStatic("dismissBanner", typeBanner);
	}
	
	private static void MakeBannerVisible (int typeBanner, bool visible) {
		DirectTap.CallStatic("makeBannerVisible", typeBanner, visible);
	}
	
	private static void ChangeBannerPosition (int typeBanner, string bannerPosition) {
		DirectTap.CallStatic("changeBannerPosition", typeBanner, bannerPosition);
	}
	
	private static void RefreshBanner (int typeBanner) {
		DirectTap.CallStatic("refreshBanner", typeBanner);
	}
	
	/// <summary>
	/// Returns nothing; in this class, ads reach C# code only through
	/// DirectTapListenerOnReceiveAds, which raises onReceiveAds.
	/// </summary>
	private static void Get (int typeAds, Config config) {
		string json = null;
		if (config != null) {
			json = config.ConvertToJSON();
		}
		DirectTap.CallStatic("getAds", typeAds, json);
	}
	
#endregion	
	/*============================================================================*/
	/*------                       Events from Android                      ------*/
	/*============================================================================*/
#region Event
	
	public void DirectTapListenerOnStartWaiting () {
		if (onStartWaiting != null) {
			onStartWaiting();
		}
	}
	
	public void DirectTapListenerOnShow () {
		if (onShow != null) {
			onShow();
		}
	}
	
	public void DirectTapListenerOnShowNotPossibleOnFinish (string cause) {
		
		// Raises onShowNotPossible the same way the plain handler does, then decides whether to
		// quit the application.
		Debug.Log("DIRECTTAP_UNITY Wrapper called onShowNotPossible in finish context : cause [" + cause + "]");
		if (onShowNotPossible != null) {
			int showCause = DirectTapPluginAndroid.ShowErrorNoApplication;
			try {
				showCause = Convert.ToInt32(cause);
			} catch {
				Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onShowNotPossible(showCause);
		}
		
		// Defaults to quitting, since the catch also covers the callback call; for example, cause
		// "2" with a callback returning false keeps the app running.
		bool isQuit = true;
		if (isQuitOnShowNotPossible != null) {
			try {
				// The cause is parsed again here, separately from above, so this check runs even
				// when onShowNotPossible has no subscribers.
				isQuit = isQuitOnShowNotPossible(Convert.ToInt32(cause));
			} catch {
				Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
		}
		
		if (isQuit) {
			Application.Quit();
		}
	}
	
	public void DirectTapListenerOnShowNotPossible (string cause) {
		if (onShowNotPossible != null) {
			// An unparsable cause is still reported rather than dropped; for example, "abc" raises
			// onShowNotPossible(0).
			int showCause = DirectTapPluginAndroid.ShowErrorNoApplication;
			try {
				showCause = Convert.ToInt32(cause);
			} catch {
				Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onShowNotPossible(showCause);
		}
	}
	
	public void DirectTapListenerOnDismiss (string cause) {
		if (onDismiss != null) {
			int dismissCause = DismissCloseButton;
			try {
				dismissCause = Convert.ToInt32(cause);
			} catch {
				Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onDismiss(dismissCause);
		}
	}

	public void DirectTapListenerOnReceiveAds (string dtAdsJsonString) {
		// The JSON is parsed only when someone listens; with no subscriber the string is ignored.
		if (onReceiveAds != null) {
			// Parsing happens on the Java side, which returns a Java list of ad objects; each
			// element is copied into a DirectTapAd.
			AndroidJavaObject androidListDtAds = DirectTap.CallStatic<AndroidJavaObject>("buildListAdFromJson", dtAdsJsonString);
			
			List<DirectTapAd> list = new List<DirectTapAd>();
			
			int size = androidListDtAds.Call<int>("size");
			for (int i=0; i<size; i++) {
				// Each element's Java reference is released right after its values are copied;
				// this works because DirectTapAd reads every value in its constructor and keeps no
				// reference to the Java object.
				using (AndroidJavaObject androidDtAd = androidListDtAds.Call<AndroidJavaObject>("get", i)) {
					list.Add(new DirectTapAd(androidDtAd));
				}
			}
			// Releases the Java list handle once all elements have been copied.
			androidListDtAds.Dispose();
			
			onReceiveAds(list);
		}
	}
	
	public void DirectTapListenerOnFailedToReceiveAds (string cause) {
		if (onFailedToReceiveAds != null) {
			int failCause = GetErrorNoApplication;
			try {
				failCause = Convert.ToInt32(cause);
			} catch {
				Debug.Log("DIRECTTAP_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onFailedToReceiveAds(failCause);
		}
	}
	
#endregion
	/*============================================================================*/
	/*------                              Class                             ------*/
	/*============================================================================*/
	
	public class DirectTapAd {
		/// <summary>
		/// These private values are never exposed to callers; they are kept only so Tap can send
		/// them back to the Java side.
		/// </summary>
		private readonly int CampaignId;
		private readonly string DownloadUrl;
		private readonly int CampaignType;
		private readonly string Data;
		private readonly string ImpressionId;
		
		public readonly string Name;
		public readonly string Description;
		public readonly string Category;
		public readonly string PackageName;
		public readonly string ImageUrl;
		public readonly string Rating;
		public readonly string RatingImageUrl;
		public readonly List<string> ScreenShotUrlList;
		
		/// <summary>
		/// Copies every value from the Java ad object up front, one JNI call per getter, so the
		/// caller can dispose the object as soon as this constructor returns.
		/// </summary>
		public DirectTapAd (AndroidJavaObject androidDirectTapAd) {
			CampaignId = androidDirectTapAd.Call<int>("getCampaignId");
			DownloadUrl = androidDirectTapAd.Call<string>("getDownloadUrl");
			CampaignType = androidDirectTapAd.Call<int>("getCampaignType");
			Data = androidDirectTapAd.Call<string>("getData");
			ImpressionId = androidDirectTapAd.Call<string>("getImpressionId");
			
			Name = androidDirectTapAd.Call<string>("getName");
			Description = androidDirectTapAd.Call<string>("getDescription");
			Category = androidDirectTapAd.Call<string>("getCategory");
			PackageName = androidDirectTapAd.Call<string>("getPackageName");
			ImageUrl = androidDirectTapAd.Call<string>("getImageUrl");
			Rating = androidDirectTapAd.Call<string>("getRating");
			RatingImageUrl = androidDirectTapAd.Call<string>("getRatingImageUrl");
			
			ScreenShotUrlList = new List<string>();
			// Screenshot URLs arrive as a Java list and are copied string by string before the
			// list handle is disposed.
			AndroidJavaObject listScreenShots = androidDirectTapAd.Call<AndroidJavaObject>("getListScreenShotsUrl");
			int size = listScreenShots.Call<int>("size");
			for (int i=0; i<size; i++) {
				ScreenShotUrlList.Add(listScreenShots.Call<string>("get", i));
			}
			listScreenShots.Dispose();
		}
		
		/// <summary>
		/// Sends the stored identifiers back unchanged; the argument order and types must match the
		/// Java tapAds method, because CallStatic resolves the method by name and argument
		/// signature.
		/// </summary>
		public void Tap () {
			DirectTap.CallStatic(
				"tapAds",
				DownloadUrl,
				CampaignId,
				PackageName, 
				ImpressionId,
				CampaignType,
				Data
			);
		}
	}
	/*============================================================================*/
	/*------                       DirectTapPluginAndroid Starter                    ------*/
	/*============================================================================*/

	public class Starter {

		/// <summary>
		/// applicationCode and testMode go to start as separate arguments; every other setting
		/// travels inside the Config.
		/// </summary>
		private string applicationCode;
		private bool testMode;

		public Starter (string applicationCode) {
			this.applicationCode = applicationCode;
		}

		/// <summary>
		/// Starts empty, so Start sends string.Empty as the JSON unless a setter has been called.
		/// </summary>
		Config configuration = new Config();

		/// <summary>
		/// Each setter writes one Config field and returns this so calls chain, e.g. new
		/// Starter(code).SetTestMode(true).SetIconNumber(4).Start().
		/// </summary>
		public Starter SetFullScreenOrientation (int fullScreenOrientation) {
			configuration.fullScreenOrientation = fullScreenOrientation;
			return this;
		}
		
		public Starter SetIconOrientation (string iconOrientation) {
			configuration.iconOrientation = iconOrientation;
			return this;
		}
		
		public Starter SetIconPosition (string iconPosition) {
			configuration.iconPosition = iconPosition;
			return this;
		}

		public Starter SetIconSize (int iconSize) {
			configuration.iconSize = iconSize;
			return this;
		}
		
		public Starter SetIconNumber (int iconNumber) {
			configuration.iconNumber = iconNumber;
			return this;
		}
		
		public Starter SetTestMode (bool testMode) {
			this.testMode = testMode;
			return this;
		}

		/// <summary>
		/// Serializes the current settings on every call, so later setter calls affect any later
		/// Start.
		/// </summary>
		public void Start() {
			DirectTapPluginAndroid.Start(applicationCode, configuration, testMode);
		}
	}
	
	/*============================================================================*/
	/*------                      DirectTapPluginAndroid FullScreen                   ------*/
	/*============================================================================*/
	
	public class FullScreen {
		
		/// <summary>
		/// Both flags default to false and are forwarded unchanged by Show.
		/// </summary>
		private bool useListener;
		private bool noWait;
		
		public FullScreen () {}
		
		public FullScreen SetUseListener (bool useListener) {
			this.useListener = useListener;
			return this;
		}
		
		public FullScreen SetNoWait (bool noWait) {
			this.noWait = noWait;
			return this;
		}
		
		public void Show() {
			DirectTapPluginAndroid.ShowFullScreen(useListener, noWait);
		}
		
		/// <summary>
		/// Static, so it needs no builder instance; it passes false where FinishScreen.Dismiss
		/// passes true to the same Java method.
		/// </summary>
		public static void Dismiss () {
			DirectTapPluginAndroid.DismissFullScreen(false);
		}
	}
	
	/*============================================================================*/
	/*------                      DirectTapPluginAndroid FinishScreen                 ------*/
	/*============================================================================*/
	
	public class FinishScreen {
		
		private bool useListener;
		private bool noWait;
		
		public FinishScreen () {}
		
		public FinishScreen SetUseListener (bool useListener) {
			this.useListener = useListener;
			return this;
		}
		
		public FinishScreen SetNoWait (bool noWait) {
			this.noWait = noWait;
			return this;
		}
		
		public void Show() {
			DirectTapPluginAndroid.ShowFinishScreen(useListener, noWait);
		}
		
		public static void Dismiss () {
			DirectTapPluginAndroid.DismissFullScreen(true);
		}
	}
	
	/*============================================================================*/
	/*------                        DirectTapPluginAndroid Icon                       ------*/
	/*============================================================================*/
	
	public class Icon {
		
		/// <summary>
		/// Settings gathered here are sent with showIcon; unlike Starter, this builder also accepts
		/// a refresh interval.
		/// </summary>
		Config configuration = new Config();
		
		public Icon () {}
		
		public Icon SetIconOrientation (string iconOrientation) {
			configuration.iconOrientation = iconOrientation;
			return this;
		}
		
		public Icon SetIconPosition (string iconPosition) {
			configuration.iconPosition = iconPosition;
			return this;
		}
		
		public Icon SetIconSize (int iconSize) {
			configuration.iconSize = iconSize;
			return this;
		}
		
		public Icon SetIconNumber (int iconNumber) {
			configuration.iconNumber = iconNumber;
			return this;
		}
		
		public Icon SetRefreshTimeInterval (long refreshTimeInterval) {
			configuration.refreshTimeInterval = refreshTimeInterval;
			return this;
		}
		
		public void Show() {
			DirectTapPluginAndroid.ShowIcon(configuration);
		}
		
		/// <summary>
		/// These static calls reach the Java side directly and do not use any Icon instance or its
		/// settings.
		/// </summary>
		public static void Dismiss () {
			DirectTapPluginAndroid.DismissIcon();
		}
		
		public static void MakeVisible (bool visible) {
			DirectTapPluginAndroid.MakeIconVisible(visible);
		}
		
		public static void ChangePosition (string iconPosition) {
			DirectTapPluginAndroid.ChangeIconPosition(iconPosition);
		}
		
		public static void Refresh () {
			DirectTapPluginAndroid.RefreshIcon();
		}
	}
	
	/*============================================================================*/
	/*------                       DirectTapPluginAndroid BannerBase                    ------*/
	/*============================================================================*/
	
	public abstract class BannerBase {
		
		/// <summary>
		/// Each banner instance owns its own Config; the field initializer's TypeBanner is replaced
		/// by the constructor argument.
		/// </summary>
		Config configuration = new Config();
		private int typeBanner = TypeBanner;
		
		public BannerBase (int typeBanner) {
			this.typeBanner = typeBanner;
		}
		
		/// <summary>
		/// Setters return BannerBase, so a chain keeps the base type; Show is defined here, so it
		/// stays reachable at the end of a chain.
		/// </summary>
		public BannerBase SetBannerFitScreenWidth (bool bannerFitScreenWidth) {
			configuration.bannerFitScreenWidth = bannerFitScreenWidth;
			return this;
		}
		
		/// <summary>
		/// bannerPosition is written to the JSON as given, with no check against BannerPositionTop
		/// or BannerPositionBottom, so the value needs its own quotes.
		/// </summary>
		public BannerBase SetBannerPosition (string bannerPosition) {
			configuration.bannerPosition = bannerPosition;
			return this;
		}
		
		public BannerBase SetRefreshTimeInterval (long refreshTimeInterval) {
			configuration.refreshTimeInterval = refreshTimeInterval;
			return this;
		}
		
		public void Show() {
			DirectTapPluginAndroid.ShowBanner(typeBanner, configuration);
		}
	}
	
	/*============================================================================*/
	/*------                         DirectTapPluginAndroid Banner                     ------*/
	/*============================================================================*/
	
	public class Banner : BannerBase {
		
		/// <summary>
		/// Fixes the type code used by Show and by the static calls below, which reach the Java
		/// side without a Banner instance.
		/// </summary>
		public Banner () : base(TypeBanner) {}

		public static void Dismiss () {
			DirectTapPluginAndroid.DismissBanner(DirectTapPluginAndroid.TypeBanner);
		}
		
		public static void MakeVisible (bool visible) {
			DirectTapPluginAndroid.MakeBannerVisible(DirectTapPluginAndroid.TypeBanner, visible);
		}

		public static void ChangePosition (string bannerPosition) {
			DirectTapPluginAndroid.ChangeBannerPosition(DirectTapPluginAndroid.TypeBanner, bannerPosition);
		}

		public static void Refresh () {
			DirectTapPluginAndroid.RefreshBanner(DirectTapPluginAndroid.TypeBanner);
		}
	}
	
	/*============================================================================*/
	/*------                      DirectTapPluginAndroid LargeBanner                  ------*/
	/*============================================================================*/
	
	public class LargeBanner : BannerBase {
		
		/// <summary>
		/// Same pattern as Banner, with TypeLargeBanner.
		/// </summary>
		public LargeBanner () : base(TypeLargeBanner) {}
		
		public static void Dismiss () {
			DirectTapPluginAndroid.DismissBanner(DirectTapPluginAndroid.TypeLargeBanner);
		}
		
		public static void MakeVisible (bool visible) {
			DirectTapPluginAndroid.MakeBannerVisible(DirectTapPluginAndroid.TypeLargeBanner, visible);
		}

		public static void ChangePosition (string bannerPosition) {
			DirectTapPluginAndroid.ChangeBannerPosition(DirectTapPluginAndroid.TypeLargeBanner, bannerPosition);
		}

		public static void Refresh () {
			DirectTapPluginAndroid.RefreshBanner(DirectTapPluginAndroid.TypeLargeBanner);
		}
	}

	/*============================================================================*/
	/*------                   DirectTapPluginAndroid LandscapeBanner                 ------*/
	/*============================================================================*/
	
	public class LandscapeBanner : BannerBase {
		
		/// <summary>
		/// Same pattern as Banner, with TypeLandscapeBanner.
		/// </summary>
		public LandscapeBanner () : base(TypeLandscapeBanner) {}
		
		public static void Dismiss () {
			DirectTapPluginAndroid.DismissBanner(DirectTapPluginAndroid.TypeLandscapeBanner);
		}
		
		public static void MakeVisible (bool visible) {
			DirectTapPluginAndroid.MakeBannerVisible(DirectTapPluginAndroid.TypeLandscapeBanner, visible);
		}

		public static void ChangePosition (string bannerPosition) {
			DirectTapPluginAndroid.ChangeBannerPosition(DirectTapPluginAndroid.TypeLandscapeBanner, bannerPosition);
		}

		public static void Refresh () {
			DirectTapPluginAndroid.RefreshBanner(DirectTapPluginAndroid.TypeLandscapeBanner);
		}
	}
	
	/*============================================================================*/
	/*------                            DirectTapPluginAndroid Ads                      ------*/
	/*============================================================================*/
	
	public abstract class Ads {
		
		/// <summary>
		/// Only SetAdNumber writes to this Config, so an ad request's JSON holds at most the
		/// adNumber key.
		/// </summary>
		Config configuration;
		private int typeAds;
		
		public Ads (int typeAds) {
			configuration = new Config();
			this.typeAds = typeAds;
			this.typeAds = typeAds;
		}
		
		/// <summary>
		/// An adNumber of 0 counts as unset and is omitted from the JSON.
		/// </summary>
		public Ads SetAdNumber (int adNumber) {
			configuration.adNumber = adNumber;
			return this;
		}
		
		public void Get() {
			DirectTapPluginAndroid.Get(typeAds, configuration);
		}
	}
	
	/*============================================================================*/
	public class AdsIcon : Ads {
	
		/// <summary>
		/// Each subclass only fixes the type code; e.g. new AdsIcon().SetAdNumber(5).Get() sends
		/// type 11 with "{'adNumber':5}".
		/// </summary>
		public AdsIcon () : base(TypeAdsIcon) {}
	}
	
	/*============================================================================*/
	public class AdsRectangle : Ads {
		
		public AdsRectangle () : base(TypeAdsRectangle) {}
	}
	
	/*============================================================================*/
	public class AdsBanner : Ads {
		
		public AdsBanner () : base(TypeAdsBanner) {}
	}
	
	/*============================================================================*/
	public class AdsLargeBanner : Ads {
		
		public AdsLargeBanner () : base(TypeAdsLargeBanner) {}
	}
	
	/*============================================================================*/
	public class AdsLandscapeBanner : Ads {
		
		public AdsLandscapeBanner () : base(TypeAdsLandscapeBanner) {}
	}
	
	/*============================================================================*/
	/*------                                Config                             ------*/
	/*============================================================================*/
	
	protected class Config {
		
		/// <summary>
		/// Keys include single quotes, so the output keys are single-quoted, for example
		/// 'iconSize'.
		/// </summary>
		protected const string JsonKeyFullScreenOrientation = "'fullscreenOrientation'";
		protected const string JsonKeyIconOrientation = "'iconOrientation'";
		protected const string JsonKeyIconPosition = "'iconPosition'";
		protected const string JsonKeyIconSize = "'iconSize'";
		protected const string JsonKeyIconNumber = "'iconNumber'";
		protected const string JsonKeyBannerPosition = "'bannerPosition'";
		protected const string JsonKeyBannerFitScreenWidth = "'bannerFitScreenWidth'";
		protected const string JsonKeyRefreshTimeInterval = "'refreshTimeInterval'";
		protected const string JsonKeyAdNumber = "'adNumber'";
		
		/// <summary>
		/// Default values (0, null, false) mean unset, so a setting cannot be sent explicitly as 0
		/// or false.
		/// </summary>
		public int fullScreenOrientation;
		public string iconOrientation;
		public string iconPosition;
		public int iconNumber;
		public int iconSize;
		public string bannerPosition;
		public bool bannerFitScreenWidth;
		public long refreshTimeInterval;
		public int adNumber;
		
		public Config () {}
		
		public string ConvertToJSON () {
			
			// Stays empty, not null, when nothing is set, so callers that hold a Config send
			// string.Empty rather than null.
			string json = string.Empty;
			
			// Any field that differs from its default opens the braces, even if the value is then
			// filtered out; e.g. setting only fullScreenOrientation = 7 yields "{}".
			if (
				 fullScreenOrientation != 0 ||
				 iconOrientation != null ||
				 iconPosition != null ||
				 iconNumber != 0 ||
				 iconSize != 0 ||
				 bannerPosition != null ||
				 bannerFitScreenWidth != false ||
			 	 refreshTimeInterval != 0L ||
				 adNumber != 0
			) {
				json += "{";
				
				if (fullScreenOrientation == FullScreenOrientationAuto
					|| fullScreenOrientation == FullScreenOrientationPortrait
	                || fullScreenOrientation == FullScreenOrientationLandscape) {
					json += (JsonKeyFullScreenOrientation + ":" + fullScreenOrientation);
				}
				
				if (iconOrientation != null) {
					if (iconOrientation.Equals(IconOrientationHorizontal) || iconOrientation.Equals(IconOrientationVertical)) {
						// json.Length > 1 means something already follows the opening brace, so
						// only the first pair gets no leading comma; e.g. iconNumber 4 and
						// iconSize 64 give "{'iconNumber':4, 'iconSize':64}".
						json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyIconOrientation + ":" + iconOrientation;
					}
				}
				
				if (iconPosition != null) {
					// LINQ Contains uses ordinal string equality here, so the value must include
					// the quotes exactly as the IconPosition constants do.
					string[] iconPositionSet = {IconPositionTop, IconPositionBottom, IconPositionLeft, IconPositionRight, IconPositionTopLeft, IconPositionTopRight, IconPositionBottomLeft, IconPositionBottomRight};
					if (iconPositionSet.Contains(iconPosition)) {
						json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyIconPosition + ":" + iconPosition;
					}
				}
				
				if (iconNumber != 0) {
					json += (json.Length > 1 ? ", " : string.Empty) +JsonKeyIconNumber + ":" + iconNumber;
				}
				
				if (iconSize != 0) {
					json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyIconSize + ":" + iconSize;
				}
				
				if (bannerPosition != null) {
					json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyBannerPosition + ":" + bannerPosition;
				}
				
				if (bannerFitScreenWidth) {
					// True is written as the quoted string 'true', not as a bare boolean.
					json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyBannerFitScreenWidth + ":'true'";
				}
				
				if (refreshTimeInterval != 0) {
					// The long value is written in decimal, with no unit conversion.
					json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyRefreshTimeInterval + ":" + refreshTimeInterval;
				}
				
				if (adNumber != 0) {
					json += (json.Length > 1 ? ", " : string.Empty) + JsonKeyAdNumber + ":" + adNumber;
				}
				
				json += "}";
				
			}
			
			return json;
		}
	}
}
