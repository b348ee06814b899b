/*
 * Runs the in-race HUD. On activation it registers itself as the ride controller's input source,
 * links five on-screen buttons to their trigger components and lays them out by control scheme,
 * screen size and the large-button option. Two coroutines then poll the controller to refresh the
 * elapsed time and the progress bar. Fail and finish messages are not acted on at once; each
 * queues a panel switch that Update performs on the next frame. Activate must run before the
 * controller reads input, because the trigger fields are only assigned there.
 */
using System.Collections;
using UnityEngine;
using System;

public class UIGame : MonoBehaviour, IGSInput {

    public UIButton jump;
    public UIButton tiltLeft;
    public UIButton tiltRight;
    public UIButton throttle;
    public UIButton brake;

    public UILabel time;
    public UILabel coinLabel;

    public Transform LeftButtons;
    public Transform RightButtons;

    public UIProgress progress;

    private GSRideController controller;
    public UIFail fail;
    public UIFinish finish;
    public UIPause PausePanel;

    public Transform JumpPosAccel;
    public Transform JumpPosButtons;
    public Transform[] scaleable;

    /// <summary>
    /// Holds one pending UI action. The fail and finish handlers set it and Update consumes it, so
    /// a second message before the next frame replaces the first.
    /// </summary>
    private Action updateHandler;

    private UIButtonTrigger throttleTrigger;
    private UIButtonTrigger brakeTrigger;
    private UIButtonTrigger tiltRightTrigger;
    private UIButtonTrigger tiltLeftTrigger;
    private UIButtonTrigger jumpTrigger;

    #region IGSInput implementation

    /// <summary>
    /// Each query reads the pressed flag of the trigger found in Activate. Before Activate runs,
    /// the trigger fields are null.
    /// </summary>
    bool IGSInput.IsThrottlePressed() {
        return throttleTrigger.pressed;
    }

    bool IGSInput.IsBrakePressed() {
        return brakeTrigger.pressed;
    }

    bool IGSInput.IsJumpPressed() {
        return jumpTrigger.pressed;
    }

    bool IGSInput.IsTiltLeftPressed() {
        return tiltLeftTrigger.pressed;
    }

    bool IGSInput.IsTiltRightPressed() {
        return tiltRightTrigger.pressed;
    }

    #endregion

    protected void Activate() {
        GALocal.lastEvent = "During game";
        AdMob.HideBanner();
        AdMob.PrepareFullscreenBanner();
        // The large-button option scales both button groups up by 25 percent; otherwise they stay
        // at unit scale.
        Vector3 scale = (UserPrefs.Get(UserPrefs.Options.LargeButton)) ? Vector3.one * 1.25f : Vector3.one;
        RightButtons.localScale = scale;
        LeftButtons.localScale = scale;
        controller = GSRideController.instance;
        controller.input = this;
        coinLabel.text = controller.Coins.ToString();

        throttleTrigger = throttle.GetComponent<UIButtonTrigger>();
        // Each pressed flag is cleared so that a press left over from an earlier session does not
        // carry into the new one.
        throttleTrigger.pressed = false;

        brakeTrigger = brake.GetComponent<UIButtonTrigger>();
        brakeTrigger.pressed = false;

        tiltRightTrigger = tiltRight.GetComponent<UIButtonTrigger>();
        tiltRightTrigger.pressed = false;

        tiltLeftTrigger = tiltLeft.GetComponent<UIButtonTrigger>();
        tiltLeftTrigger.pressed = false;

        jumpTrigger = jump.GetComponent<UIButtonTrigger>();
        jumpTrigger.pressed = false;

        // A non-negative id means a hardware controller is connected. All five on-screen buttons
        // are hidden and the screen is kept awake, since the touch screen may go untouched during
        // play.
        if (AppleControllerManager._connectedControllerId >=0) {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            tiltLeftTrigger.gameObject.SetActive(false);
            tiltRightTrigger.gameObject.SetActive(false);
            throttleTrigger.gameObject.SetActive(false);
            brakeTrigger.gameObject.SetActive(false);
            jumpTrigger.gameObject.SetActive(false);
        } else {
            Screen.sleepTimeout = 180;
            // With accelerometer steering, the tilt buttons are hidden and jump moves to its
            // accelerometer anchor. Otherwise the tilt buttons show and jump uses the
            // button-layout anchor.
            if (UserPrefs.Get(UserPrefs.Options.Accelerometer)) {
                tiltLeftTrigger.gameObject.SetActive(false);
                tiltRightTrigger.gameObject.SetActive(false);
                jump.transform.localPosition = JumpPosAccel.localPosition;
            } else {
                tiltLeftTrigger.gameObject.SetActive(true);
                tiltRightTrigger.gameObject.SetActive(true);
                jump.transform.localPosition = JumpPosButtons.localPosition;
            }
        }

        // This is the screen width in inches: 2048 px at 264 dpi gives about 7.8, which is above
        // 7, so the scaleable elements shrink to 0.8. Screen.width is an int but dpi is a float,
        // so the division is done in floating point.
        if (Screen.width / Screen.dpi > 7f) {
            foreach (var t in scaleable) {
                t.localScale = Vector3.one * 0.8f;
            }
        }

        progress.Initialize(controller.GetCheckpointPositions());

        StartCoroutine(updateText());
        StartCoroutine(updateProgress());
    }

    void OnEnable() {
        Messenger<Transform>.AddListener("Fail", controllerFailed);
        Messenger<GSRideController>.AddListener("ControllerFinished", controllerFinished);
    }

    void OnDisable() {
        Messenger<Transform>.RemoveListener("Fail", controllerFailed);
        Messenger<GSRideController>.RemoveListener("ControllerFinished", controllerFinished);
        StopAllCoroutines();
    }

    void Update() {
        if (updateHandler != null) {
            updateHandler();
            updateHandler = null;
        }
    }

    void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            UI.instance.ShowPanel(PausePanel);
        }
    }

    private Vector3 plusCoinOrg;

    public void ChangeCoinsLabel(int from, int to) {
        StartCoroutine(C_AnimateCoinsValue(from, to));
    }

    IEnumerator updateText() {
        while (time && controller) {
            time.text = string.Format("{0:0.00}", controller.distanceTime);
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator updateProgress() {
        while (controller) {
            progress.UpdateProgress(controller.distanceProgress, controller.shadowProgress);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Counts the label from one value to another over one second, flooring each step; from 100 to
    /// 200 it shows 150 at 0.5 s. The loop exits before reaching the end, so the last line sets the
    /// exact target.
    /// </summary>
    IEnumerator C_AnimateCoinsValue(int from, int to) {
        float time = 0;
        float duration = 1f;
        while (time < duration) {
            coinLabel.text = Mathf.FloorToInt(Mathf.Lerp(from, to, time / duration)).ToString();
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        coinLabel.text = to.ToString();
    }

    /// <summary>
    /// Ignored once the ride has finished, so a late fail message cannot cover the finish panel.
    /// </summary>
    private void controllerFailed(Transform target) {
        if (!GSRideController.instance.IsFinished) {
            updateHandler = () => {
                fail.target = target;
                UI.instance.ShowPanel(fail);
            };
        }
    }

    private void controllerFinished(GSRideController controller) {
        updateHandler = () => {
            finish.controller = controller;
            UI.instance.ShowPanel(finish);
        };
    }

    /// <summary>
    /// Resets time scale and listener volume to normal and drops the static checkpoint data before
    /// reloading, so the reloaded level does not resume from the previous checkpoint.
    /// </summary>
    private void Restart() {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        GSRideController.checkpointData = null;
        UI.instance.ReloadLevel();
    }
}
