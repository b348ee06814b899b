/*
 * Displays one rider part in the shop with its price and its buy or sell buttons. It handles the
 * buy, sell and wear messages and notifies parent objects through ItemChanged after a change.
 */
using System;
using UnityEngine;

public class UIItemView : MonoBehaviour {

    public GSRiderPart item;
    public UIAtlas atlas;
    public UILabel title;
    public UILabel price;
    public UISprite icon;

    public UIButton buy;
    public UIButton sell;

    void Start () {
		useGUILayout = false;
        UpdateView();
	}

    private void UpdateView() {
        if(item) {
            title.text = item.title;
            int priceInCoins = item.price;
            if (item.IsBought)
            {
                // Owned items show half price by integer division: 300 shows 150 and 1 shows 0. A
                // zero price leaves the label empty.
                priceInCoins = item.price / 2;
            }
            if (priceInCoins > 0)
            {
                price.text = priceInCoins.ToString();
            }
            else
            {
                price.text = string.Empty;
            }
            icon.atlas = atlas;
            icon.spriteName = item.gameObject.name;

            sell.gameObject.SetActive(item.CanSell());
            buy.gameObject.SetActive(item.CanBuy());

        }
    }

    void Sell() {
        if(item.CanSell()) {
            // Selling happens only after the player confirms; then BackPrice is credited and
            // ownership is cleared.
            UI.instance.Quest(string.Empty, Localizator.Get(LocalizatorStrings.SellItemRequest), () => {
                GSApp.Moneys += item.BackPrice;
                item.IsBought = false;
                SendMessageUpwards("ItemChanged", SendMessageOptions.DontRequireReceiver);
            }, false);
        }
    }

    private static Action ie;

    void Buy() {
        if(item.CanBuy()) {
            // When the player is short of coins, the coin shop is offered instead and nothing is
            // deducted. ItemChanged is still sent in both branches.
            if (GSApp.Moneys < item.price)
            {
                UI.instance.Quest(string.Empty, Localizator.Get(LocalizatorStrings.BuyMoreCoinsRequest), () => 
                {
                    UI.instance.GetMoreCoins();
                }, false);
            }
            else
            {
                GSApp.Moneys -= item.price;
                item.IsBought = true;
            }            
            SendMessageUpwards("ItemChanged", SendMessageOptions.DontRequireReceiver);
        }
    }

    void Wear() {
        this.GetParentComponent<UICustomize>().ItemSelected(item);
    }
}
