/*
 * Gives one boolean get/set entry point for player options, keyed by the Options enum.
 * Accelerometer, large buttons and transparent shadow are stored in PlayerPrefs as 1 or 0 under
 * fixed keys, while Music and Effects are passed to the Enabled flags of the Music and Sfx
 * classes.
 */
using UnityEngine;

public static class UserPrefs
{
	public enum Options
	{
		Accelerometer,
		LargeButton,
		TransparentShadow,
		Music,
		Effects,
	}

	const string accel = "useAccelerometer";
	private static bool UseAccel
	{
		// A key that was never written reads as 0, so these options start off.
		get { return PlayerPrefs.GetInt(accel) == 1; }
		set { PlayerPrefs.SetInt(accel, value ? 1 : 0); }
	}

	const string largeButtons = "largeButtons";
	private static bool LargePlayButtons
	{
		get { return PlayerPrefs.GetInt(largeButtons) == 1; }
		set { PlayerPrefs.SetInt(largeButtons, value ? 1 : 0); }
	}

	const string transparentShadow = "transparentShadow";
	private static bool TransparentShadow
	{
		get { return PlayerPrefs.GetInt(transparentShadow) == 1; }
		set { PlayerPrefs.SetInt(transparentShadow, value ? 1 : 0); }
	}

	public static bool Get(Options option)
	{
		switch(option)
		{
		case Options.Accelerometer:
			return UseAccel;
		case Options.LargeButton:
			return LargePlayButtons;
		case Options.TransparentShadow:
			return TransparentShadow;
		case Options.Music:
			return Music.Enabled;
		case Options.Effects:
			return Sfx.Enabled;
		}

		// Reached only for values outside the listed enum members; Set ignores such values.
		return false;
	}

	public static void Set(Options option, bool val)
	{
		switch(option)
		{
		case Options.Accelerometer:
			UseAccel = val;
			break;
		case Options.LargeButton:
			LargePlayButtons = val;
			break;
		case Options.TransparentShadow:
			TransparentShadow = val;
			break;
		case Options.Music:
			Music.Enabled = val;
			break;
		case Options.Effects:
			Sfx.Enabled = val;
			break;
		}
	}
}
