/*
 * Static helpers that increase Play Game Services event counters by one and open the quest view.
 * The event ids are public static strings, so they can be assigned before any call. Increments
 * happen only while Social.IsGameLoggedIn is true.
 */
using UnityEngine;

public class PlayServicesEvents : MonoBehaviour {


	public static string EVENT_FINISH_A_LEVEL="YOUR_FINISH_LEVEL_EVENT_ID";
	public static string EVENT_WIN_A_RACE="YOUR_WIN_RACE_EVENT_ID";
	public static string EVENT_COLLECT_A_STAR="YOUR_COLLECT_STAR_EVENT_ID";

	public static void increaseFinishLevel()
	{
		// Nothing is queued when logged out, so progress made then is never counted.
		if(Social.IsGameLoggedIn)
			
			Prime31.PlayGameServices.incrementEvent (EVENT_FINISH_A_LEVEL, 1);
	}
	
	public static void increaseWinRace()
	{ 
		if(Social.IsGameLoggedIn)
		Prime31.PlayGameServices.incrementEvent (EVENT_WIN_A_RACE, 1);
	}
	public static void increaseCollectStar()
	{
		if(Social.IsGameLoggedIn)
		Prime31.PlayGameServices.incrementEvent (EVENT_COLLECT_A_STAR, 1);
	}

	/// <summary>
	/// Asks the plugin to load every event.
	/// </summary>
	public static void init()
	{
		Prime31.PlayGameServices.loadAllEvents ();
		
	}

	public static void showQuests()
	{
		Social.ShowQuests ();
	}




}
