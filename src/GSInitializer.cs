/*
 * On first launch only, turns on the large-button and accelerometer control options, then stores a
 * marker key so later launches skip this.
 */
using UnityEngine;

public class GSInitializer : MonoBehaviour {

	void Awake ()
	{
		SetDefaultSettings();
	}

    private void SetDefaultSettings()
    {
	    if (!PlayerPrefs.HasKey(Const.FirstTimeLaunch))
	    {
            UserPrefs.Set(UserPrefs.Options.LargeButton, true);

            UserPrefs.Set(UserPrefs.Options.Accelerometer, true);

            PlayerPrefs.SetInt(Const.FirstTimeLaunch, 1);
	    }
    }

}
