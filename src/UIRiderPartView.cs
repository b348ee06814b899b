/*
 * One rider-part cell in the customize list. UpdateView refreshes the price, icon, worn and locked
 * marks and the background tint from the item, and a click forwards the item to the parent
 * UICustomize.
 */
using UnityEngine;

public class UIRiderPartView : MonoBehaviour {
    public bool selected;

    public GSRiderPart item;
    public UILabel price;
    public UITexture icon;
    public UISprite current;
    public UISprite background;
    public UISprite Locked;

    Material material;

    public void UpdateView() {

        if (!item.IsBought) {
            price.text = item.price.ToString();
        } else {
            price.text = string.Empty;
        }

        // The cloned material is created once per view and reused on later updates, with only its
        // texture replaced.
        if (!material) material = icon.material.Clone();
        material.mainTexture = item.icon;
        icon.material = material;

        current.gameObject.SetActive(item.IsWeared);
        if (item.UnlockComponent) {
            Locked.gameObject.SetActive(!item.UnlockComponent.Unlock.IsUnlocked);
        }

        // Background tint: white when selected, light grey (0.6) when bought, dark grey (0.3)
        // otherwise.
        if (selected) {
            background.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        } else if (item.IsBought) {
            background.color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
        } else {
            background.color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
        }
    } 

    void OnClick() {
        ComponentUtils.GetParentComponent<UICustomize>(this).ItemSelected(item);
    }
}
