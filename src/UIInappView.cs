/*
 * Shows one in-app product's title, icon and bestseller badge, and starts its purchase when the
 * Buy message arrives.
 */
using UnityEngine;

public class UIInappView : MonoBehaviour {
    public GSInappItem item;
    public UILabel title;
    public UILabel price;

    public UISprite icon;
    public UISprite badge;

    void Start() {
        UpdateView();
    }

    private void UpdateView() {
        if (item) {
            // During the summer sale the coins1 product shows a fixed count instead of its own
            // countNumber.
            if (item.androidID == "coins1" && GSApp.IsSummerSale) {
                title.text = string.Format("{0}\n{1}", "30 000", Localizator.Get(LocalizatorStrings.Coins_iap));
            } else {
                title.text = string.Format("{0}\n{1}", item.countNumber, Localizator.Get(LocalizatorStrings.Coins_iap));
            }

            icon.spriteName = item.spritename;
            badge.gameObject.SetActive(item.isBestseller);
        }
    }

    private void Buy() {
        item.Purchase(null);
    }
}
