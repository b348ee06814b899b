// Stand-in for Prime31's AdMob Android plug-in: there is no ad to show, so banners stay empty and every interstitial request fails with no fill.
using System;
using UnityEngine;

public enum AdMobAndroidAd
{
	Banner,
	SmartBanner,
	BannerHalfHeight
}

public enum AdMobAdPlacement
{
	BottomCenter
}

public static class AdMobAndroidManager
{
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	internal static void raiseInterstitialFailedToReceiveAd(string error)
	{
		if (interstitialFailedToReceiveAdEvent != null)
		{
			interstitialFailedToReceiveAdEvent(error);
		}
	}
}

public static class AdMobAndroid
{
	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("AdMobAndroid.createBanner " + type + " " + placement + ": no fill");
	}

	public static void destroyBanner()
	{
	}

	public static void requestInterstital(string adUnitId)
	{
		AdMobAndroidManager.raiseInterstitialFailedToReceiveAd("No fill");
	}

	public static void displayInterstital()
	{
		Debug.Log("AdMobAndroid.displayInterstital: no interstitial loaded");
	}
}
