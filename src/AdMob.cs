/*
 * Routes all ad calls through one static banner object. Awake installs an empty placeholder, and
 * Init swaps in the Android banner and shows it. The static Show, Hide and ShowFullscreen methods
 * forward to whichever object is current, but only while ads are enabled. On resume the game
 * either counts the focus gain toward a full-screen ad, or clears the flag when it is returning
 * from a full-screen ad. A purchase message hides the banner.
 */
using UnityEngine;

public class AdMob : MonoBehaviour
{
	public static bool SkipNextFocusCount = false;
	/// <summary>
	/// Stored in PlayerPrefs, so it persists across launches. The setter caps it at 4, so every
	/// counted resume after that shows an ad: stored 4, incremented to 5, saved as 4, read back as
	/// 4.
	/// </summary>
	static int FocusCount
	{
		get
		{
			return PlayerPrefs.GetInt("AD_FocusCount");
		}
		set
		{
			PlayerPrefs.SetInt("AD_FocusCount", (value > 4) ? 4 : value);
		}
	}

	public static bool SkipIAPFocus;
	private static AdMobBanner banner;

	private static int LevelCompleted;
	
	private bool isPurchased = false;

	void Awake()
	{
		  // The placeholder's methods are empty, so calls made before Init reach a real object and
		  // do nothing.
		  banner = new AdMobBanner();

	}
	public static void Init()
	{
		if (!BannerAdCheck.showDirectTap)
		{
			banner = new AdMobBannerAndroid();
		}
		banner.Show();

	}
	void OnEnable()
	{
		Messenger.AddListener ("PurchaseSucceeded", HideBannerNow);
		
	}
	void OnDisable()
	{
		Messenger.RemoveListener ("PurchaseSucceeded", HideBannerNow);
		
	}


	
	void OnApplicationPause(bool pause)
	{
		if (!pause && !SkipIAPFocus)
		{


			// Uses up exactly one resume without counting it toward the focus ad.
			if(SkipNextFocusCount)
			{
				SkipNextFocusCount = false;
				return;
			}

			// The Android banner sets this when it opens a full-screen ad, so this resume is the
			// return from that ad and is not counted.
			if (banner.isShowingFullAd)
			{
				banner.isShowingFullAd = false;
				PrepareFullscreenBanner();	
			}
			else
			{
				AdMob.ShowFullscreenBanner(AdMobFullscreenShowConditions.GotFocus);
			}
		}
	}
	public static void ShowBanner()
	{
		if (ProductInfo.Instance.IsShowAd)
		{
			if (banner != null)
				banner.Show();
		}
	}
	public static void ShowNotSmartBanner()
	{
		
		if (ProductInfo.Instance.IsShowAd)
		{
			print ("~~~~~~~~~~~~~~~~~~ ShowNotSmartBanner isShowAd");
			if (banner!=null)
			{
				print ("~~~~~~~~~~~~~~~~~~ ShowNotSmartBanner banner not null");
				banner.ShowNotSmart();
			}
			else
			{
				print ("~~~~~~~~~~~~~~~~~~ ShowNotSmartBanner banner is null");
			}
		}
	}

	public static void PrepareFullscreenBanner()
	{
		if (ProductInfo.Instance.IsShowAd)
		{
		}
	}

	public static void ShowFullscreenBanner(AdMobFullscreenShowConditions condition)
	{
		if (banner!=null && ProductInfo.Instance.IsShowAd)
		{
			switch (condition)
			{
				case AdMobFullscreenShowConditions.ForceShow:
					banner.ShowFullscreen((int)AdMobFullScreenLocation.GeneralPurpose);
				break;

				case AdMobFullscreenShowConditions.GotFocus:
					FocusCount++;

					if (FocusCount >= 4)
					{		
		

						banner.ShowFullscreen((int)AdMobFullScreenLocation.FocusChanged);
						
					}
				break;

				case AdMobFullscreenShowConditions.LevelFinish:
					// This count is static and kept only in memory, so it restarts at zero on
					// every launch.
					LevelCompleted++;


					if(GSApp.TotalLaunchesSinceUpdate < 4)
					{
						if((LevelCompleted % 3) == 0 && LevelCompleted > 1)  // register first level as mission, don't show on it, hence LevelCompleted > 1
						{
							banner.ShowFullscreen((int)AdMobFullScreenLocation.LevelFinish);
						}
					}
					else
					{
						// In early launches after an update, ads show on levels 3, 6, 9; after
						// that they show on levels 1, 4, 7.
						if((LevelCompleted % 3) == 1)
						{
							banner.ShowFullscreen((int)AdMobFullScreenLocation.LevelFinish);
						}
					}

				break;

				case AdMobFullscreenShowConditions.GalveTiaFail:
					banner.ShowFullscreen((int)AdMobFullScreenLocation.AlternativeAds);
				break;


			}
					

		}

	
		

	}
	
	public void HideBannerNow()
	{
		isPurchased = true;
		if (banner != null)
		{
			banner.Hide();
		}
	}
	
	public static void HideBanner()
	{
		if (banner != null)
		{
			banner.Hide();
		}
	}
		
}
