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
	}
	
	public static void StartSession()
	{
	}
	
	public static void EndSession()
	{
	}
	
	public static void TrackEvent(string catagory, string action, string label, float eventValue)
	{
	}
	
	public static void TrackEvent(string catagory, string action, string label)
	{
	}

	public static void TrackPage(string pageName)
	{
	}

	public static void TrackIap(string transactionID, string itemName, float itemPrice, string ProdutCategory)
	{
	}

	public static void TrackFlurryEvent(string label, float eventValue)
	{
	}
	
	public static void TrackFlurryEvent(string label)
	{
	}
	
	public static void TrackFlurryEvent(string label, string parameter)
	{
	}
}
