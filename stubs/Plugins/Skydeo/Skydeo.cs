// Stand-in for the Skydeo SDK: initialisation is accepted and printed.
using UnityEngine;

namespace SkydeoSDK
{
	public enum LoggingLevel
	{
		Verbose
	}

	public static class Skydeo
	{
		public static void InitializeSDK(string appId, string apiKey, LoggingLevel level)
		{
			Debug.Log("Skydeo initialised (" + level + ")");
		}
	}
}
