/*
 * AdMobBanner subclass whose banner calls show or dismiss a DirectTap icon and whose fullscreen
 * call hands the location to FullScreenAds.
 */
using UnityEngine;

public class DirectTapBannerAndroid : AdMobBanner
{
    string DirectTapID = "YOUR_DIRECTTAP_APP_ID";
    private bool isTablet = false;

    public DirectTapBannerAndroid()
    {
        bannerId = DirectTapID;

        Initialize();

    }

    public override void Show()
    {

        DirectTapPluginAndroid.Icon icon = new DirectTapPluginAndroid.Icon();
        // Show and ShowNotSmart behave the same here: each builds a fresh Icon, while Hide
        // dismisses through the static method.
        icon.Show();
    }

    public override void ShowNotSmart()
    {
        DirectTapPluginAndroid.Icon icon = new DirectTapPluginAndroid.Icon();
        icon.Show();
    }

    public override void Hide()
    {
        DirectTapPluginAndroid.Icon.Dismiss();
    }

    private bool isHidden = false;

    public override void PrepareFullscreen()
    {

    }


    /// <summary>
    /// Marks isShowingFullAd before delegating; PrepareFullscreen is empty, so nothing is loaded
    /// ahead of this call.
    /// </summary>
    public override void ShowFullscreen(int adLocation)
    {
        isShowingFullAd = true;
        FullScreenAds.showFullScreen(adLocation);

    }

}
