/*
 * An in-app product: a coin pack, a package unlock or an all-packages offer. Its GameObject's name
 * is its key. A purchase goes to the store through GSInappAndroid, which marks the item bought when
 * the store confirms it; bought items are kept in the profile's purchases under iosID.
 */
using System;
using UnityEngine;

public class GSInappItem : MonoBehaviour
{
	public string title;
	public string androidID;
	public string iosID;
	public string spritename;
	/// <summary>
	/// The coin count as the shop shows it, e.g. "10 000".
	/// </summary>
	public string countNumber;
	public bool isBestseller;
	public bool hideInShop;
	/// <summary>
	/// Coins added when the purchase is confirmed.
	/// </summary>
	public int amount;
	public float price;

	/// <summary>
	/// Setting it records the purchase in the profile, counts it, and keeps for UIAdvice the launch
	/// of the first purchase and, for a coin pack, that coins were bought.
	/// </summary>
	public bool IsBought
	{
		get { return GSApp.UserProfile.Purchases.Contains(this.iosID); }
		set
		{
			if (value)
			{
				GSApp.UserProfile.AddPurchase(this.iosID);
				GSApp.InappsCount++;
				GSApp.LaunchesCountWhenUserBuyPurchase = GSApp.TotalLaunchesSinceUpdate;
				if (Array.IndexOf(ProductInfo.Instance.inappItems, this) >= 0)
				{
					GSApp.IsUserBuyCoins = true;
				}
			}
		}
	}

	/// <summary>
	/// The callback runs when the player closes the store's result message.
	/// </summary>
	public void Purchase(Action callback)
	{
		GSInappAndroid.ResultPopupCallback = callback;
		GSInappAndroid.Purchase(this.androidID);
	}
}
