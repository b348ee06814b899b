using System;
using UnityEngine;

/// <summary>
/// Upgrade hub that shows the coin balance. A set Callback replaces the normal back navigation and
/// runs once before being cleared. Whether it is unset is passed on to the rider and bike
/// customization screens.
/// </summary>
public class UIUpgrade : MonoBehaviour {

    #region Inspector
    [SerializeField]
    private UILabel _moneysLabel;
    #endregion

    public Action Callback;
    public GameObject back;

    void Activate() {
        _moneysLabel.text = GSApp.Moneys.ToString();
    }

    void Back() {
        if (Callback != null) {
            Callback();
            Callback = null;
        } else {
            UI.instance.ShowPanel(back);
        }
    }

    void Rider() {
        UI.instance.ShowCustomization(Callback == null);
    }

    void Bike() {
        UI.instance.ShowBikeCustomization(Callback == null);
    }

    void GetMoreCoins() {
        UI.instance.GetMoreCoins();
    }

}
