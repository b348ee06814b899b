/*
 * Device facts on Android.
 */
using UnityEngine;

public static class AndroidUtils
{
	/// <summary>
	/// A screen of 6.5 inches or more across its diagonal counts as a tablet.
	/// </summary>
	public static bool IsTablet
	{
		get
		{
			float width = Screen.width / Screen.dpi;
			float height = Screen.height / Screen.dpi;
			return Mathf.Sqrt(width * width + height * height) >= 6.5f;
		}
	}
}
