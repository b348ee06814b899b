// Stand-in for the Facebook Audience Network ads plug-in: there is no ad, so showing one reports FBError to the FullScreenAds object.
using UnityEngine;

public static class FBAdPluing
{
	const string listenerName = "FullScreenAds";

	public static void init()
	{
		Debug.Log("FB ads initialised");
	}

	public static void showAd()
	{
		GameObject listener = GameObject.Find(listenerName);
		if (listener != null)
		{
			listener.SendMessage("FBError", "No fill", SendMessageOptions.DontRequireReceiver);
		}
	}
}
