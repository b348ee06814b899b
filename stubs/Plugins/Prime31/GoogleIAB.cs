// Stand-in for Prime31's Google IAB (Android billing) plug-in: billing is supported but nothing is paid: purchases fail, the inventory holds no purchases.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	/// <summary>
	/// Billing answers at once that it is supported.
	/// </summary>
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
		GoogleIABManager.raiseBillingSupported();
	}

	/// <summary>
	/// Answers with the asked skus (no prices) and no purchases: nothing has been paid here.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			infos.Add(new GoogleSkuInfo { productId = sku });
		}
		GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(), infos);
	}

	/// <summary>
	/// No payment can be made on this machine, so every purchase fails.
	/// </summary>
	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("GoogleIAB.purchaseProduct " + sku + ": billing unavailable, purchase failed");
		// The answer comes back from the store's own screen, so at the earliest on the next frame.
		GameObject store = new GameObject("GoogleIABPurchase");
		UnityEngine.Object.DontDestroyOnLoad(store);
		store.AddComponent<GoogleIABAnswer>().answer = () => GoogleIABManager.raisePurchaseFailed("Purchase of " + sku + " failed: no payment is possible here", 3);
	}

	/// <summary>
	/// Nothing is owned, so there is nothing to consume.
	/// </summary>
	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct " + sku + ": failed, the item is not owned");
	}
}

/// <summary>
/// Gives the store's answer to a purchase on the frame after it was asked, then goes.
/// </summary>
class GoogleIABAnswer : MonoBehaviour
{
	public Action answer;

	void Update()
	{
		Destroy(gameObject);
		answer();
	}
}

/// <summary>
/// The plug-in's event hub. The events are raised by the plug-in only.
/// </summary>
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	internal static void raiseBillingSupported()
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent();
		}
	}

	internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
		{
			queryInventorySucceededEvent(purchases, skus);
		}
	}

	internal static void raisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(error, response);
		}
	}
}
