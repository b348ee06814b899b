/*
 * The player's country as CountryDetection saved it, or XX while it is unknown.
 */
using UnityEngine;

public static class CountryCode
{
	public static string Get()
	{
		return PlayerPrefs.GetString("CountryCode", "XX");
	}
}
