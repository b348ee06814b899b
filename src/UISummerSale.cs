/*
 * Sale notice: Accept stores SHOW_SUMMER_SALE as 1 in PlayerPrefs and returns to the main menu.
 */
using UnityEngine;

public class UISummerSale : MonoBehaviour {
    public UIMenu main;

    void Start() {
        useGUILayout = false;
    }

    void Accept() {
        PlayerPrefs.SetInt("SHOW_SUMMER_SALE", 1);
        PlayerPrefs.Save();
        UI.instance.ShowPanel(main);
    }
}
