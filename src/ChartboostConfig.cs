/*
 * Lazily created singleton that gets the Java bridge object and forwards the Chartboost app id and
 * signature to it.
 */
using UnityEngine;

public class ChartboostConfig
{
	private static readonly string AndroidBridge = "com.supersonic.unity.androidbridge.AndroidBridge";

	private static ChartboostConfig mInstance;
	public static ChartboostConfig Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new ChartboostConfig();
			}

			return mInstance;
		}
	}

	private static AndroidJavaObject _androidBridge;

	public ChartboostConfig()
	{
		// The Java class handle is disposed after getInstance; the returned object is kept in a
		// static field shared by all instances.
		using (AndroidJavaClass jc = new AndroidJavaClass(AndroidBridge))
			_androidBridge = jc.CallStatic<AndroidJavaObject>("getInstance");
	}

	public void setAppId(string appId)
	{
		_androidBridge.Call("setChartboostAppId", appId);
	}

	public void setAppSignature(string appSignature)
	{
		_androidBridge.Call("setChartboostAppSignature", appSignature);
	}
}
