// Stand-in for NGUI's NGUITools: the global UI sound volume, kept in PlayerPrefs as NGUI keeps it.
using UnityEngine;

public static class NGUITools
{
	static float mGlobalVolume = 1f;
	static bool mLoaded;

	public static float soundVolume
	{
		get
		{
			if (!mLoaded)
			{
				mLoaded = true;
				mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f);
			}
			return mGlobalVolume;
		}
		set
		{
			if (mGlobalVolume == value && mLoaded) return;
			mLoaded = true;
			mGlobalVolume = value;
			PlayerPrefs.SetFloat("Sound", value);
		}
	}
}
