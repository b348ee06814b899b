/*
 * Countdown panel. When lifetime is positive, activation shows the seconds left and then ticks
 * once a second until lifetime has passed; it then shows nextPanel and stops ticking. When
 * lifetime is 0 or less, it shows only a loading text.
 */
using UnityEngine;

public class UITeaser : MonoBehaviour {
    public UILabel countdown;
    public GameObject nextPanel;
    public float lifetime = 3.0f;
    private float time;

    protected void Awake() {
        useGUILayout = false;
    }

    protected void Activate() {
        print("teaser activated");
        countdown.text = lifetime > 0 ? string.Format(Localizator.Get(LocalizatorStrings.NsecLeft), lifetime) : Localizator.Get(LocalizatorStrings.LoadingLevel);
        time = 0.0f;
        if (lifetime > 0) {
            InvokeRepeating("minusSec", 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// For example, with lifetime 3, activation passes 3 to the format and the ticks pass 2, 1 and
    /// 0. The third tick switches panels.
    /// </summary>
    void minusSec() {
        time += 1;
        countdown.text = string.Format(Localizator.Get(LocalizatorStrings.NsecLeft), lifetime - this.time);

        if (time >= this.lifetime) {
            UI.instance.ShowPanel(nextPanel);
            CancelInvoke("minusSec");
            print("teaser shut down");
        }
    }

    protected void GetFullVersion() {
        Debug.LogWarning("Buy full version");
        Application.OpenURL(ProductInfo.Instance.GetFullVersionUrl());
    } 
}
