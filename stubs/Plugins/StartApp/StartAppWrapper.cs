// Stand-in for the StartApp ads plug-in: no ad ever loads, so nothing is shown and the back key is never taken.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public enum AdMode
		{
			AUTOMATIC,
			OFFERWALL
		}

		public static void init()
		{
			Debug.Log("StartApp initialised");
		}

		public static void loadAd()
		{
			loadAd(AdMode.AUTOMATIC);
		}

		public static void loadAd(AdMode mode)
		{
			Debug.Log("StartApp.loadAd " + mode + ": no fill");
		}

		public static bool showAd()
		{
			Debug.Log("StartApp.showAd: no ad to show");
			return false;
		}

		/// <summary>
		/// No exit ad is shown, so the press is left to the game.
		/// </summary>
		public static bool onBackPressed(string gameObjectName)
		{
			return false;
		}
	}
}
