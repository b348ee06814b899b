// Stand-in for the Upalytics analytics plug-in: initialisation is accepted and printed.
using UnityEngine;

public static class UpalyticsPlugin
{
	public static void init()
	{
		Debug.Log("Upalytics initialised");
	}
}
