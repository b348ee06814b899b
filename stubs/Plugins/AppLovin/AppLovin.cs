// Stand-in for the AppLovin ads plug-in: interstitials never load; the listener object gets the load-failed event as a message.
using UnityEngine;

public static class AppLovin
{
	static string listenerName;

	public static void InitializeSdk()
	{
		Debug.Log("AppLovin initialised");
	}

	public static void SetSdkKey(string sdkKey)
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static void PreloadInterstitial()
	{
		GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
		if (listener != null)
		{
			listener.SendMessage("onAppLovinEventReceived", "LOADINTERFAILED", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void ShowInterstitial()
	{
		Debug.Log("AppLovin: no interstitial to show");
	}
}
