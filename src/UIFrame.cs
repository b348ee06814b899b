/*
 * Per-panel settings. On activation it hides or shows the ad banner according to hideAdMob.
 */
using UnityEngine;

public class UIFrame : MonoBehaviour {

    public float duration;
    public Transform cameraPos;
    public bool hideAdMob;

    protected void Activate() {
        if (hideAdMob)
            AdMob.HideBanner();
        else
            AdMob.ShowBanner();
    }

}
