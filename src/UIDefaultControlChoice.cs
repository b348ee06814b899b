/*
 * Stores the chosen steering mode for the first run. Both choices then mark the choice as made,
 * count a race start and load the first level of the first package.
 */
using UnityEngine;

public class UIDefaultControlChoice : MonoBehaviour {

    public void ChoiceAccelerometer()
    {
        UserPrefs.Set(UserPrefs.Options.Accelerometer, true);
        LoadNextPanel();
    }

    public void ChoiceButtons()
    {
        UserPrefs.Set(UserPrefs.Options.Accelerometer, false);
        LoadNextPanel();
    }

    void LoadNextPanel() {
        GSApp.HasDefaultControlChoised = true;
        TX3_session_item.number_of_races_started++;
        UI.instance.LoadLevel(ProductInfo.Instance.packages[0].levels[0]);
    }
}
