// Stand-in for Prime31's Facebook Android plug-in: login signs in one local player with a local access token; dialogs and app events are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	Friends
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> loginFailedEvent; // never raised: the local player's login always succeeds

	internal static void raiseSessionOpened()
	{
		if (sessionOpenedEvent != null)
		{
			sessionOpenedEvent();
		}
	}

	internal static void raiseReauthorizationSucceeded()
	{
		if (reauthorizationSucceededEvent != null)
		{
			reauthorizationSucceededEvent();
		}
	}
}

public static class FacebookAndroid
{
	const string localToken = "local-token";

	static bool sessionOpen;
	static readonly List<object> permissions = new List<object>();

	public static void init(bool printKeyHash)
	{
		Debug.Log("FacebookAndroid.init");
	}

	public static bool isSessionValid()
	{
		return sessionOpen;
	}

	public static string getAccessToken()
	{
		// While the session is open this gives a fixed string, not an access token issued by
		// Facebook.
		return sessionOpen ? localToken : string.Empty;
	}

	/// <summary>
	/// Opens the session of the one local player with the asked permissions.
	/// </summary>
	public static void loginWithReadPermissions(string[] readPermissions)
	{
		// Here the session opens and sessionOpenedEvent is raised before this call returns, with
		// no login screen, unlike the real plug-in, which answers through FacebookManager's events
		// after Facebook's login.
		sessionOpen = true;
		addPermissions(readPermissions);
		Debug.Log("FacebookAndroid: session opened for the local player");
		FacebookManager.raiseSessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] publishPermissions, FacebookSessionDefaultAudience audience)
	{
		addPermissions(publishPermissions);
		Debug.Log("FacebookAndroid: publish permissions granted (" + audience + ")");
		FacebookManager.raiseReauthorizationSucceeded();
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(permissions);
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		Debug.Log("FacebookAndroid dialog " + dialogType + ": " + string.Join(", ", pairs) + " (completed)");
	}

	public static void logEvent(string eventName, double valueToSum, Dictionary<string, object> parameters)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> pair in parameters)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		Debug.Log("FacebookAndroid event " + eventName + " " + valueToSum + " " + string.Join(", ", pairs));
	}

	public static void logout()
	{
		sessionOpen = false;
		permissions.Clear();
		Debug.Log("FacebookAndroid: logged out");
	}

	static void addPermissions(string[] list)
	{
		foreach (string p in list)
		{
			if (!permissions.Contains(p))
			{
				permissions.Add(p);
			}
		}
	}
}
