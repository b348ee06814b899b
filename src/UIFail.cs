/*
 * Crash screen. Activate tracks shadow-race crashes per level, plays music and crowd sound, and
 * starts a camera that trails the target. It then shows either the normal buttons or an upgrade
 * invite. The buttons can resume from the checkpoint, restart from scratch, exit to packages, or
 * open upgrades and reload the same level afterwards.
 */
using UnityEngine;
using System.Collections;


public class UIFail : MonoBehaviour
{
    /// <summary>
    /// Static, so these survive level reloads. They reset whenever the loaded level name changes.
    /// </summary>
    static string _failLevel;
    static int _failCount;

    public AudioClip music;
    public AudioClip[] crowd;
    public UIButton restart;
    public UIPanel game;
    public UIPanel menu;
	public UIButton videoShare;
	public UIButton FreeGameButton;
    public Transform target;
    public UIPanel upgradePanel;
    [SerializeField]
    private GameObject _buttons;
    [SerializeField]
    private GameObject _invite;
    public void Activate()
    {
        if (_failLevel != Application.loadedLevelName)
        {
            _failLevel = Application.loadedLevelName;
            _failCount = 0;
        }

        if (GSApp.isPlayingAgainstShadow)
        {
            GALocal.lastEvent = "Crash dual";

            // Only crashes while racing a shadow raise the count.
            _failCount++;
            print("!!!!! fail count is "+_failCount);
        }
        else {
            GALocal.lastEvent = "Crash alone";
        }
        AdMob.ShowNotSmartBanner();
        videoShare.gameObject.SetActive(false);
        
        Music.PlayMusic(music);
        SfxQueue.PlayClipAtPoint(crowd, target.transform.position);

        StartCoroutine(updateCamera(target));
        if (showInvite())
        {
            GALocal.FlurryEvent("upgrade gear");

            _buttons.gameObject.SetActive(false);
            _invite.gameObject.SetActive(true);
        }
        else
        {
            _buttons.gameObject.SetActive(true);
            _invite.gameObject.SetActive(false);
        }
        
        FreeGameButton.gameObject.SetActive(GMGButtonCheck.shouldShowGMGButton || ProductInfo.Instance.IsShowAd);
    }

    /// <summary>
    /// True only when the launch count is a multiple of 3, the current bike isn't the coolest, and
    /// the crash count is a positive multiple of 8. Example: at 6 launches the 8th crash shows the
    /// invite, but the 7th does not.
    /// </summary>
    private bool showInvite()
    {
        print("!!!!! show invite lunch count "+GSApp.TotalLaunches);
        if (GSApp.TotalLaunches%3 == 0 && !GSApp.IsCurrentBikeIsCoolest() &&  _failCount > 0 && (_failCount % 8) == 0)
            return true;
        else
            return false;

    }

    private void SkipInvite()
    {
        _buttons.gameObject.SetActive(true);
        _invite.gameObject.SetActive(false);
    }
    
    protected void OnDisable()
    {
        // Stops the camera coroutine when the panel is hidden.
        StopAllCoroutines();
    }

    /// <summary>
    /// Keeps checkpointData, so the reload resumes from the checkpoint. StartOver clears it first.
    /// </summary>
    public void Restart()
    {
        UI.instance.ReloadLevel();
    }

    public void StartOver()
    {
        GSRideController.checkpointData = null;
        UI.instance.ReloadLevel();
    }

    public void Exit()
    {
        TX3_session_item.number_of_races_not_completed++;
        Messenger.Invoke("OnForceLevelExit");
        AdMob.ShowFullscreenBanner(AdMobFullscreenShowConditions.ForceShow);
        GSRideController.checkpointData = null;

        UI.instance.ShowPackages();
    }

    IEnumerator updateCamera(Transform target)
    {
        Vector3 offset = new Vector3(3, 2, 0);

        Transform cameraTransform = Camera.main.transform;
        Quaternion rot = Quaternion.AngleAxis(25, Vector3.up);

        // Ends once either the camera or the target has been destroyed.
        while (cameraTransform && target)
        {
            Vector3 newPos = target.position + offset;
            // Moves the camera 3 × fixedDeltaTime of the remaining gap each physics step, for
            // example 6% with a 0.02 s step. Rotation closes only 2%.
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPos, Time.fixedDeltaTime * 3);

            Quaternion newRot = Quaternion.LookRotation(target.position - cameraTransform.position) * rot;
            cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, newRot, Time.fixedDeltaTime);

            yield return new WaitForFixedUpdate();
        }
    }
    void Upgrade()
    {
        GALocal.PopUpGo("Upgrade gear");
        GSRideController.checkpointData = null;
        var levelInfo = UI.CurrentLevel;
        // levelInfo is read now, so the callback loads the level that was being played.
        UI.instance.uprgade.Callback = () => { UI.instance.LoadLevel(levelInfo); };
        UI.instance.ShowUpgrade();
    }
	
	void VideoShare()
	{
		GALocal.ClickCount("Share", "fail share");
		videoShare.gameObject.SetActive(false);
	}
	
	void FreeGame()
	{
        FullScreenAds.openGMGLink("YOUR_GMG_APP_ID");
    }
}
