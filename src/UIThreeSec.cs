/*
 * Attention pulse for a tip. Awake uses the show condition and app flags to decide whether the tip
 * counts as already shown. If it does not, enabling starts an animation that, after one second,
 * adds a spinning Rotation to the glow and pulses the glow's alpha and scale along with this
 * object's scale. Disabling, or enabling when already shown, resets these values to their starting
 * state.
 */
using System.Collections;

using UnityEngine;

public class UIThreeSec : MonoBehaviour {
    public UIWidget glow;
    public float ratio = 1.5f;
    public ShowCondition showCondition;

    /// <summary>
    /// Once this is set, later enables skip the animation. Awake sets it for suppressed tips, and
    /// the animation sets it after its first second.
    /// </summary>
    private bool shown;
    private Transform _transform;
    private float defaultAlpha;
    private Vector3 defaultScale;

    protected void Awake() {
        _transform = transform;

        switch (showCondition) {
        case ShowCondition.facebookTip:
            if (!GSApp.ShouldFacebookTipAppear) {
                shown = true;
            }
            break;
        case ShowCondition.gameServiceTip:
            if (!GSApp.ShouldGameNetworkTipAppear) {
                shown = true;
            }
            break;
        case ShowCondition.moneyTip:
            if (!GSApp.ShouldAddMoreCoinsAppear) {
                shown = true;
            }
            break;
        case ShowCondition.fbOnFinish:
            if (GSApp.FacebookAutoConnect ||
                (GSApp.TotalRaces > 3 && (GSApp.TotalRaces <= 3 || (GSApp.TotalRaces - 3) % 10 != 0))) {
                shown = true;
            }
            break;
        default:
            shown = false;
            break;
        }
        defaultAlpha = glow.alpha;
        defaultScale = glow.transform.localScale;
    }

    protected void OnEnable() {
        if (!shown) {
            StartCoroutine(animateGlow());
        } else {
            OnDisable();
        }
    }

    protected void OnDisable() {
        glow.alpha = defaultAlpha;
        glow.transform.localScale = defaultScale;
        gameObject.transform.localScale = Vector3.one;
    }

    IEnumerator animateGlow() {
        yield return new WaitForSeconds(1.0f);
        Rotation rot = glow.gameObject.AddComponent(typeof(Rotation)) as Rotation;
        rot.localy = true;
        rot.speed = 45;
        rot.axis = new Vector3(0, 0, 1);

        shown = true;

        // Each of the five cycles grows to ratio over 0.2 s, shrinks back over 0.4 s and rests for
        // 1 s, about 8 s in total.
        for (int i = 0; i < 5; i++) {
            yield return StartCoroutine(fadeFromTo(1, ratio, 0.2f));
            yield return StartCoroutine(fadeFromTo(ratio, 1, 0.4f));
            yield return new WaitForSeconds(1.0f);
        }

    }

    IEnumerator fadeFromTo(float start, float end, float dur) {
        float time = 0;
        while (time < dur) {
            time += Time.deltaTime;
            // Alpha is scaled relative to defaultAlpha. For example, a default of 0.5 with ratio
            // 1.5 peaks at 0.75.
            glow.alpha = Mathf.Lerp(start*defaultAlpha, end*defaultAlpha, time / dur);
            glow.transform.localScale = defaultScale * Mathf.Lerp(start, end, time / dur);

            _transform.localScale = Vector3.one * Mathf.Lerp(start, end, time / dur);
            yield return null;
        }
        glow.alpha = Mathf.Lerp(start*defaultAlpha, end*defaultAlpha, 1.0f);
        glow.transform.localScale = defaultScale * Mathf.Lerp(start, end, 1.0f);
    }
}
