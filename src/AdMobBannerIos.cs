using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdMobBannerIos : AdMobBanner {
}
