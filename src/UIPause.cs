/*
 * Pause screen: activating it shows a banner ad, hides the share button and stops play by setting
 * the time scale and audio volume to 0. Continue, Exit and Upgrade set both back to 1 before
 * changing screens, while Restart hands control to the ride controller. Exit and Upgrade also
 * clear the ride controller's checkpoint data.
 */
using UnityEngine;

public class UIPause : MonoBehaviour {
    public UIButton restart;
    public UIPanel menu;
    public UIPanel game;
    public UIButton videoShare;
    public UIButton FreeGameButton;

    protected void Activate() {
        AdMob.ShowNotSmartBanner();

        videoShare.gameObject.SetActive(false);
        FreeGameButton.gameObject.SetActive(GMGButtonCheck.shouldShowGMGButton || ProductInfo.Instance.IsShowAd);

        // A time scale of 0 stops time-driven updates, so every path that leaves this screen back
        // into play or menus must restore it to 1.
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }

    public void Exit() {
        TX3_session_item.number_of_races_not_completed++;
        Messenger.Invoke("OnForceLevelExit");
        AdMob.ShowFullscreenBanner(AdMobFullscreenShowConditions.ForceShow);
        
        GSRideController.checkpointData = null;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        UI.instance.ShowPackages();
    }

    public void Restart() {
        GSRideController.instance.Restart();
    }

    public void Continue() {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        UI.instance.ShowPanel(game);
    }

    void Upgrade() {
        GSRideController.checkpointData = null;
            LevelInfo levelInfo = UI.CurrentLevel;
            // The level is captured now, so the upgrade screen's callback reloads the level that
            // was current when the game was paused.
            UI.instance.uprgade.Callback = ( delegate {  UI.instance.LoadLevel(levelInfo);});
        UI.instance.ShowUpgrade();
        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

    void VideoShare() {
        GALocal.ClickCount("Share", "pause share");
        videoShare.gameObject.SetActive(false);
        
    }
    void FreeGame() {
        FullScreenAds.openGMGLink("YOUR_GMG_APP_ID");
    } 

}
