/*
 * Rating prompt whose three choices all return to the main menu. RateNow first starts the rating,
 * and AskMeLater resets the launch count to 0.
 */
using UnityEngine;

public class UIRate : MonoBehaviour {
    public UIMenu main;

    void Start() {
        useGUILayout = false;
    }

    void RateNow() {
        UI.instance.RateNow();
        UI.instance.ShowPanel(main);
    }

    void AskMeLater() {
        GSApp.LaunchCount = 0;
        UI.instance.ShowPanel(main);
    }

    void NoThanks() {
        UI.instance.ShowPanel(main);
    }
}
