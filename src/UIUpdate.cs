/*
 * Update prompt: UpdateNow stores MADE_UPDATE, opens the store page and returns to the menu.
 * NotNow counts the dismissal in GSApp.TotalUpdateShow.
 */
using UnityEngine;

public class UIUpdate : MonoBehaviour {
    public UIMenu main;

    void Start() {
        useGUILayout = false;
    }

    void UpdateNow() {
        PlayerPrefs.SetInt("MADE_UPDATE", 1);
        PlayerPrefs.Save();
        Application.OpenURL("market://details?id=com.example.tx3");
        UI.instance.ShowPanel(main);
    }

    void NotNow() {
        GSApp.TotalUpdateShow++;
        UI.instance.ShowPanel(main);
    }
}
