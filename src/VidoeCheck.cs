/*
 * This sets up rewarded video through the Supersonic agent, tracks whether a video is available,
 * and pays the player when one is watched. The reward amount starts at 250. It can be replaced per
 * country from a downloaded text answer, matched against the stored CountryCode preference.
 * Availability comes only from the agent's availability event, and showVideo falls back to a
 * no-video screen while none is available.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System;

public class VidoeCheck : MonoBehaviour 
{
	public const string serviceUrl = "http://gamefiles.example/Android/TX3/7_4/VIDEO/TX3.txt?t="; 
	
	public const string appId = "";

	static VidoeCheck instance;

	static public int amount=250;

	void OnEnable()
	{
		print("************* VidoeCheck OnEnable");
		//Rewarded video events
		SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
	}

	void OnDisable()
	{
		print("************* VidoeCheck OnDisable");
		//Rewarded video events
		SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
	}

	private bool _campaignsAvailable;
	private static bool isFlurryAvailable=false;
	private	static bool isSupersonicAvailable=false;

	public void Awake () 
	{
		useGUILayout = false;
		// Only the first instance starts and initialises the agent. Every instance still
		// subscribes to events in OnEnable and runs the reward download.
		if (instance == null) 
		{
			instance = this;


			print("************* supersonic init");
			Supersonic.Agent.start();
			Supersonic.Agent.initRewardedVideo("SUPERSONIC_APP_KEY",SystemInfo.deviceUniqueIdentifier);	

		}
		StartCoroutine("getVideoCheck");

	}

	IEnumerator getVideoCheck()
	{
		
		var currentTime= System.DateTime.Now.ToFileTime();
		var url = string.Format(serviceUrl+currentTime, string.Empty);
		print(url);

		WWW download = new WWW(url);
		yield return download;

		if(download.error != null) 
		{
			print( download.error );
			yield break;
		}

		print("************* VideoCheck answer is "+download.text);
		parseResponse(download.text);
	}

	void parseResponse(string ServerAnswer)
	{
		// Entries are separated by '*' and fields within an entry by '+'. Field 0 is the country
		// code and field 2 the amount; field 1 is not read. With "US+a+300*DE+a+200*XX+a+100",
		// country DE gives 200, and any unmatched country falls back to the last entry, giving
		// 100. If the chosen entry has fewer than three fields, or a value that is not a short,
		// the amount stays as it was. This includes an empty last entry left by a trailing '*'.
		string[] countries=ServerAnswer.Split('*');
		string isoCode=PlayerPrefs.GetString("CountryCode","XX");

		for(int i=0; i<countries.Length;i++)
		{
			string[] countryValues=countries[i].Split('+');
			if(countryValues[0].Equals(isoCode)|| countries.Length-1==i)
			{
				short parsedAmount;
				if(countryValues.Length>2 && short.TryParse(countryValues[2], out parsedAmount))
				{
					amount=parsedAmount;
				}
				break;
			}
		}
	}

	public static void showVideo()
	{

		Debug.Log("********* showVideo rewarded video ");
		AdMob.SkipNextFocusCount=true;
		print("!!!!!!!!!!!!! show video");

		// isSupersonicAvailable is false until the agent reports availability, so early calls show
		// the no-video screen.
		if(isSupersonicAvailable)
		{
			Supersonic.Agent.showRewardedVideo("DefaultRewardedVideo");
		}
		else
		{
			UI.instance.showNoVideo();
		}
	}

	void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
	{
		Debug.Log("********* RewardedVideoAdRewardedEvent ");
		// Each rewarded callback adds the current amount to the player's money, so a later parse
		// changes only future rewards.
		GSApp.Moneys += amount;
	}

	void RewardedVideoInitSuccessEvent()
	{
		Debug.Log("********* Init rewarded video success ");
	}
	
	void RewardedVideoInitFailEvent(SupersonicError error)
	{
		Debug.Log("********* Init rewarded video error ");
	}
	
	void VideoAvailabilityChangedEvent(bool available) 
	{
		Debug.Log("********* VideoAvailabilityChangedEvent "+available);
		// This flag is static and shared with showVideo, and is updated whenever the agent reports
		// a change.
		isSupersonicAvailable=available;
	}
	
	void OnApplicationPause(bool isPaused) 
	{                 
		// Pause and resume are forwarded to the agent so it follows the app's lifecycle.
		if (isPaused) 
		{
			Supersonic.Agent.onPause();
		} 
		else 
		{
			Supersonic.Agent.onResume();
		}
	}
}
