// Stand-in for the RevMob ads plug-in: the session starts, but no full-screen ad is ever received; callbacks go as messages to the named listener object.
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
	void SessionIsStarted();
	void AdDidFail(string revMobAdType);
}

public class RevMobFullscreen
{
	public void Show()
	{
		Debug.Log("RevMob: no full-screen ad to show");
	}
}

public class RevMob
{
	readonly string listenerName;

	RevMob(string listenerName)
	{
		this.listenerName = listenerName;
	}

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		RevMob revmob = new RevMob(gameObjectName);
		revmob.send("SessionIsStarted", null);
		return revmob;
	}

	/// <summary>
	/// Asks for a full-screen ad; there is none (AdDidFail).
	/// </summary>
	public RevMobFullscreen CreateFullscreen()
	{
		send("AdDidFail", "Fullscreen");
		return new RevMobFullscreen();
	}

	void send(string message, string value)
	{
		GameObject listener = GameObject.Find(listenerName);
		if (listener != null)
		{
			listener.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
