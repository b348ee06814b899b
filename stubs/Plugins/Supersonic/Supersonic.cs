// Stand-in for the Supersonic rewarded-video plug-in: it starts, but no video is ever available.
using System;
using UnityEngine;

public class SupersonicPlacement
{
}

public class SupersonicError
{
}

public static class SupersonicEvents
{
	public static event Action onRewardedVideoInitSuccessEvent;
	public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<bool> onVideoAvailabilityChangedEvent;

	internal static void raiseInit()
	{
		if (onRewardedVideoInitSuccessEvent != null)
		{
			onRewardedVideoInitSuccessEvent();
		}
		if (onVideoAvailabilityChangedEvent != null)
		{
			onVideoAvailabilityChangedEvent(false);
		}
	}
}

public class Supersonic
{
	static readonly Supersonic agent = new Supersonic();

	public static Supersonic Agent
	{
		get { return agent; }
	}

	public void start()
	{
		Debug.Log("Supersonic started");
	}

	/// <summary>
	/// Initialisation succeeds, and there is no video to show.
	/// </summary>
	public void initRewardedVideo(string appKey, string userId)
	{
		SupersonicEvents.raiseInit();
	}

	public void showRewardedVideo(string placementName)
	{
		Debug.Log("Supersonic.showRewardedVideo " + placementName + ": no video available");
	}

	public void onPause()
	{
	}

	public void onResume()
	{
	}
}
