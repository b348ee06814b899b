/*
 * A click opens bike customization, but only while this component is enabled.
 */
using UnityEngine;

public class UpgradeItem : MonoBehaviour {
	
    void OnClick() {
        if (enabled) {
            UI.instance.ShowBikeCustomization(false);
        }
    }
}
