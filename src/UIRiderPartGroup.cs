/*
 * A click forwards this group to the UICustomize found among its parents.
 */
using UnityEngine;

public class UIRiderPartGroup : MonoBehaviour {
    public GSRiderPart.Group group;
    public UISprite splash;

    void OnClick() {
        ComponentUtils.GetParentComponent<UICustomize>(this).GroupSelected(group);
    }
}
