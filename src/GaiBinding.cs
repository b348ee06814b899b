/*
 * This is a static bridge to a Java class, reached through Unity's AndroidJavaClass. The static
 * constructor looks the class up once, and each public method forwards its arguments to a named
 * static Java method with CallStatic. Starting a session passes three fixed identifiers, while
 * events, page views, purchases and label events need no other state here.
 */
using UnityEngine;

public class GaiBinding
{
	private const string TRACKING_ID = "GA_TRACKING_ID";
	private const string TRACKING_ID_100_COINS = "GA_TRACKING_ID_100_COINS";
	private const string FLURRY_ID = "FLURRY_API_KEY";
	
	private static string lastPageName;

	static AndroidJavaClass cls_Facade;
	
	static AndroidJavaObject obj_Activity;
	
	static GaiBinding()
	{
		lastPageName = string.Empty;
		cls_Facade = new AndroidJavaClass("com.example.gai.GaiFacade");
	}
	
	public static void StartSession()
	{
		cls_Facade.CallStatic("startSession", TRACKING_ID, TRACKING_ID_100_COINS, FLURRY_ID);
	}
	
	public static void EndSession()
	{
		cls_Facade.CallStatic("endSession");
	}
	
	/// <summary>
	/// Which Java overload runs depends on the types of the arguments passed, so the version with a
	/// float value and the version without one reach differently typed methods.
	/// </summary>
	public static void TrackEvent(string category, string action, string label, float eventValue)
	{
		cls_Facade.CallStatic("trackEvent", category, action, label, eventValue);
	}
	
	public static void TrackEvent(string category, string action, string label)
	{
		cls_Facade.CallStatic("trackEvent", category, action, label);
	}

	public static void TrackPage(string pageName)
	{
		cls_Facade.CallStatic("trackPage", pageName);
	}

	public static void TrackIap(string transactionID, string itemName, float itemPrice, string productCategory)
	{
		cls_Facade.CallStatic("trackIap", transactionID, itemName, itemPrice, productCategory);
	}

	public static void TrackFlurryEvent(string label, float eventValue)
	{
		cls_Facade.CallStatic("trackFlurryEvent", label, eventValue);
	}
	
	public static void TrackFlurryEvent(string label)
	{
		cls_Facade.CallStatic("trackFlurryEvent", label);
	}
	
	public static void TrackFlurryEvent(string label, string parameter)
	{
		cls_Facade.CallStatic("trackFlurryEvent", label, parameter);
	}
}
