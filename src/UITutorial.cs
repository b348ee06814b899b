/*
 * Tutorial hint that destroys itself on enable once the tutorial has been seen, or when it is
 * accelerometer-only and the accelerometer option is off. Otherwise it listens for RemoveTutorial,
 * which destroys it and records the tutorial as seen.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour {
    #region Inspector

    public bool accelerometerOnly = false;
    public bool affectedByButtonSize = false;
    #endregion

    protected void OnEnable() {

        if (GSApp.HasEverTutorialShow) {
            Destroy(this.gameObject);
        } else {

            if (affectedByButtonSize && 
                UserPrefs.Get(UserPrefs.Options.LargeButton)) {
                // With the large-button option on, hints marked as affected by button size shrink
                // to 75%.
                transform.localScale = Vector3.one * 0.75f;
            }

            var accel = UserPrefs.Get(UserPrefs.Options.Accelerometer);
            if (accelerometerOnly && !accel) {
                Destroy(this.gameObject);
            } else {
                Messenger.AddListener("RemoveTutorial", DestroyTutorial);
            }
        }
    }

    protected void OnDisable() {
        Messenger.RemoveListener("RemoveTutorial", DestroyTutorial);  
    }

    private void DestroyTutorial() {
        Destroy(this.gameObject);   
        GSApp.HasEverTutorialShow = true; 
    }
}
