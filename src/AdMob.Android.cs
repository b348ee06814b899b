/*
 * Drives the plugin's single bottom banner, switching between a smart banner and a half-height
 * phone banner by destroying one and creating the other. It also launches full-screen ads and
 * flags them for AdMob's resume handling.
 */
using UnityEngine;

public class AdMobBannerAndroid : AdMobBanner
{
	private bool isTablet;
	private bool isHidden = false;

	/// <summary>
	/// Picks the tablet or handset banner id by device type before Initialize runs.
	/// </summary>
	public AdMobBannerAndroid()
	{
		if (AndroidUtils.IsTablet)
		{
			bannerId = ProductInfo.Instance.adMobIds.AndroidTablets;
			isTablet = true;
		}
		else
		{
			bannerId = ProductInfo.Instance.adMobIds.AndroidHandlets;
		}
		smartBannerId = ProductInfo.Instance.adMobIds.AndroidSmart;
		fullScreenBannerId = ProductInfo.Instance.adMobIds.AndroidFullscreen;
		Initialize();
	}

	public override void Show()
	{
		if(!isSmart)
		{
			Hide();
			isSmart = true;
			Initialize();
		}

		// isShown prevents a second createBanner call, and Hide clears it. Tablets get a
		// standard-size banner and phones a smart banner.
		if (!isShown)
		{
			AdMobAndroid.createBanner(isSmart ? smartBannerId : bannerId, (isTablet ? AdMobAndroidAd.Banner : AdMobAndroidAd.SmartBanner), AdMobAdPlacement.BottomCenter);
			isShown = true;
		}
	}


	public override void ShowNotSmart()
	{	
		// Only phones leave smart mode, so tablets keep the smart id and the standard banner size.
		if( !isTablet && isSmart)
		{
			Hide();
			isSmart = false;
			Initialize();
		}


		if (!isShown)
		{
            Debug.Log("~~~~~~~~~~~~~~~~~~ Admob Banner not isShown ");
            if (isHidden)
            {
                Debug.Log("~~~~~~~~~~~~~~~~~~ Admob Banner hidden ");
                AdMobAndroid.createBanner(isSmart ? smartBannerId : bannerId, (isTablet ? AdMobAndroidAd.Banner : AdMobAndroidAd.BannerHalfHeight), AdMobAdPlacement.BottomCenter);
                isHidden = false;
            }
            else
            {
                Debug.Log("~~~~~~~~~~~~~~~~~~ Admob Banner not hidden ");
    			AdMobAndroid.createBanner(isSmart ? smartBannerId : bannerId, (isTablet ? AdMobAndroidAd.Banner : AdMobAndroidAd.BannerHalfHeight), AdMobAdPlacement.BottomCenter);
            }
            isShown = true;
		}
        else
        {
            Debug.Log("~~~~~~~~~~~~~~~~~~ Admob Banner true isShown ");
        }
	}
	
	public override void Hide ()
	{
		
		if(isSmart)
		{

			AdMobAndroid.destroyBanner();
		}
		else
		{
			AdMobAndroid.destroyBanner();
            isHidden = true;
		}
		isShown = false;
	}
	
	public override void PrepareFullscreen()
	{
	}
	
	public override void ShowFullscreen(int adLocation)
	{
        // AdMob.OnApplicationPause reads this flag on the next resume and skips the focus count.
        isShowingFullAd = true;
		FullScreenAds.showFullScreen(adLocation);
	}
	


}
