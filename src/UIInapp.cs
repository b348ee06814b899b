/*
 * Builds the coin-shop panel. On activation it removes old product views, clones one view per
 * visible in-app item into the grid with analytics click components attached, then appends the
 * earn-for-free entry and repositions the grid. A money-changed message refreshes the balance
 * label.
 */
using System;
using System.CodeDom;
using UnityEngine;

public class UIInapp : MonoBehaviour {

    public UIInappView viewSource;
    public Transform freeButtonSource;
    public UIGrid grid;
    public UILabel moneysLabel;
    public GameObject back;
    public GameObject earnForFree;
    public UIFreeShop freeShop;

    void OnEnable() {
        Messenger.AddListener("MoneysChanged", moneysChanged);
    }

    void OnDisable() {
        Messenger.RemoveListener("MoneysChanged", moneysChanged);
    }

    private void moneysChanged() {
        UpdateView();
    }

    private void Activate() {
        gameObject.BroadcastMessage("UpdateView");
        // DestroyImmediate removes the old views at once, so the rebuilt grid does not reposition
        // around them.
        foreach (UIInappView inapp in grid.GetComponentsInChildren<UIInappView>()) {
            DestroyImmediate(inapp.gameObject);
        }
        int i = 0;
        foreach (var item in ProductInfo.Instance.inappItems) {
            if (item.hideInShop) {
                continue;
            }
            i++;
            UIInappView view = viewSource.Clone();
            GAClick click = view.gameObject.AddComponent<GAClick>();
            click.Action = GALocal.Actions.GetMoreCoins;
            click.Label = item.title;

            GAFlurryClick flurryClick = view.gameObject.AddComponent<GAFlurryClick>();
            flurryClick.Action = GALocal.Actions.GetMoreCoins;
            flurryClick.Label = "click " + item.title;

            view.item = item;
            // The two-digit index prefix keeps names in list order; the third shown item becomes
            // "03 " followed by its name. Hidden items do not advance the counter.
            view.name = string.Format("{0,2:00} {1}", i, view.name);

            view.transform.parent = grid.transform;
            view.transform.localScale = Vector3.one;
            view.transform.localPosition = Vector3.zero;
            view.transform.localRotation = Quaternion.identity;
        }
        // Earn-for-free takes the next index, so it comes after the last product.
        earnForFree.name = string.Format("{0,2:00} {1}", ++i, earnForFree.name);
        earnForFree.gameObject.SetActive(true);
        grid.Reposition();
    }

    private void UpdateView() {
        moneysLabel.text = GSApp.Moneys.ToString();
    }

    private void Back() {
        GALocal.clearIAPLocation();
        UI.instance.ShowPanel(back);
    }

    protected void EarnForFree()
    {
        // Opens the free shop only when it has items; otherwise the click does nothing.
        if (freeShop.HasItems())
        {
            UI.instance.ShowPanel(freeShop);
        }
    }

    private void GetMoreCoins() {
        UI.instance.GetMoreCoins();
    }
}
