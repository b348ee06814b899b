/*
 * Privacy prompt: two actions open external pages, and OK stores PRIVACY_OK as 1 in PlayerPrefs
 * and returns to the main menu.
 */
using UnityEngine;

public class UIPrivacy : MonoBehaviour {
    public UIMenu main;

    void Start() {
        useGUILayout = false;
    }

    void PrivacyShow() {
        // This is set before leaving the app, so AdMob is told to skip counting the coming focus
        // change.
        AdMob.SkipNextFocusCount = true;
        Application.OpenURL("http://www.studio.example/privacy");
    }

    void LicenseShow() {
        AdMob.SkipNextFocusCount = true;
        Application.OpenURL("http://www.studio.example/license");
    }

    void OK() {
        PlayerPrefs.SetInt("PRIVACY_OK", 1);
        PlayerPrefs.Save();
        UI.instance.ShowPanel(main);
    }
}
