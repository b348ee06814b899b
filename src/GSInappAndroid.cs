/*
 * Connects the game's store catalogue to the GoogleIAB billing plugin on Android. Purchase and
 * RestorePurchases are static and check the static IS_AVAILABLE flag, which the billing-supported
 * and billing-not-supported events set. Start calls GoogleIAB.init and then RestorePurchases. Once
 * billing reports support, a coroutine waits a second and restores again. Inventory results go
 * through checkInventory, and new purchases go through checkPurchase. Consumable items are
 * credited in the consume-success handler after consumeProduct, and unlocks are credited at once.
 * All handlers mark items bought in ProductInfo.Instance, add to GSApp.Moneys, and raise
 * "PurchaseSucceeded" or a popup with ResultPopupCallback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// InApp purchases handler for Android platform
/// </summary>
public class GSInappAndroid : MonoBehaviour {

    /// <summary>
    /// License key passed to GoogleIAB.init in Start.
    /// </summary>
    private const string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// Static, so one callback is shared by every instance; it is passed as the third argument to
    /// UI.instance.Message for failure and thank-you popups.
    /// </summary>
    public static System.Action ResultPopupCallback;

    /// <summary>
    /// Starts false, so before the plugin raises billingSupportedEvent, Purchase shows an error
    /// popup and RestorePurchases sends no query; BillingNotSupportedEvent sets it back to false.
    /// </summary>
    static bool IS_AVAILABLE = false;

    /// <summary>
    /// Purchase a specific item
    /// </summary>
    /// <param name="itemId">Purchasing item unique id</param>
    public static void Purchase( string itemId ) {
        // The result arrives later through purchaseSucceededEvent or purchaseFailedEvent, both
        // subscribed in OnEnable; the second argument is always the literal "magic".
        if ( IS_AVAILABLE ) {
            Debug.Log( "Item purchasing...." );
            GoogleIAB.purchaseProduct( itemId, "magic" );
        } else {
            UI.instance.Message( "InApp purchases", "Purchases is not available on your system", null );
        }
    }

    /// <summary>
    /// Restore all made purchases
    /// </summary>
    public static void RestorePurchases( ) {
        // Collects every SKU the store knows: each package that has an unlock, both all-packs
        // products, the extra feature id and every consumable item; the list is built even when
        // billing is unavailable, but only sent when it is available.
        ProductInfo config = ProductInfo.Instance;
        List<string> allPurchases = new List<string>( );
        foreach ( var productInfo in config.packages ) {
            if ( productInfo.unlock != null ) {
                allPurchases.Add( productInfo.unlock.androidID );
            }
        }
        allPurchases.Add( config.unlockAllPacks.androidID );
        allPurchases.Add( config.unlockAllPacksSpecialOffer.androidID );
        allPurchases.Add( "tx3packageall_feature_1" );
        foreach ( var inappItem in config.inappItems ) {
            allPurchases.Add( inappItem.androidID );
        }

        if ( IS_AVAILABLE ) {
            // The reply is handled by HandleGoogleIABManagerqueryInventorySucceededEvent.
            GoogleIAB.queryInventory( allPurchases.ToArray( ) );
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so the event handlers are attached before init can raise
    /// billingSupportedEvent; the RestorePurchases call here only queries if the static flag was
    /// already set.
    /// </summary>
    void Start( ) {
        GoogleIAB.init( key );
        RestorePurchases( );
    }

    /// <summary>
    /// Started from BillingSupportedEvent; the one-second wait delays the inventory query until
    /// after the support event has been handled.
    /// </summary>
    System.Collections.IEnumerator restore( ) {
        yield return new WaitForSeconds( 1f );
        RestorePurchases( );
    }

    #region IAP Events

    /// <summary>
    /// Each enabled instance adds its own handlers to the static events, so every event runs once
    /// per enabled instance.
    /// </summary>
    void OnEnable( ) {
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += HandleGoogleIABManagerqueryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += HandleGoogleIABManagerconsumePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += HandleGoogleIABManagerPurchaseFailedEvent;
    }

    /// <summary>
    /// Static events keep references to their handlers, so without this a disabled or destroyed
    /// component would still receive billing callbacks.
    /// </summary>
    void OnDisable( ) {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= HandleGoogleIABManagerqueryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= HandleGoogleIABManagerconsumePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= HandleGoogleIABManagerPurchaseFailedEvent;
    }

    /// <summary>
    /// Handle InApp system is available
    /// </summary>
    void BillingSupportedEvent( ) {
        print( "################### billingSupported" );
        // The flag is set before the restore coroutine starts so that RestorePurchases actually
        // sends its query.
        IS_AVAILABLE = true;

        Debug.Log( "InApp system is available" );
        StartCoroutine( restore( ) );
    }

    /// <summary>
    /// Handle InApp system is not available
    /// </summary>
    /// <param name="error">Error.</param>
    void BillingNotSupportedEvent( string error ) {
        print( "################### billing NOT Supported" );
        // From here on, Purchase shows the "not available" popup instead of calling the plugin.
        IS_AVAILABLE = false;
        Debug.Log( "billingNotSupportedEvent: " + error );
    }

    /// <summary>
    /// Handle InApp purchase FAILED event
    /// </summary>
    void HandleGoogleIABManagerPurchaseFailedEvent( string error, int resonseCode ) {
        print( "################### HandleGoogleIABManagerPurchaseFailedEvent" );

        // Only the error text is sent to analytics; the response code is not passed on.
        GALocal.IAPFailCount( error );

        UI.instance.Message( string.Empty, Localizator.Get( LocalizatorStrings.PurchaseFailMessage ), ResultPopupCallback );
    }

    /// <summary>
    /// Handle InApp purchases list
    /// </summary>
    /// <param name="arg1">List</param>
    /// <param name="arg2">List</param>
    void HandleGoogleIABManagerqueryInventorySucceededEvent( List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2 ) {
        print( "################### HandleGoogleIABManagerqueryInventorySucceededEvent" );

        // Maps each SKU to whether it was already marked bought locally before this query;
        // checkInventory uses the value to avoid crediting currency again for unlocks already
        // recorded.
        Dictionary<string, bool> data = new Dictionary<string, bool>( );
        
        // put packages information
        ProductInfo config = ProductInfo.Instance;
        foreach ( var productInfo in ProductInfo.Instance.packages ) {
            if ( productInfo.unlock != null ) {
                data[productInfo.unlock.androidID] = productInfo.unlock.IsBought;
            }
        }
        data[config.unlockAllPacks.androidID] = config.unlockAllPacks.IsBought;
        // The feature id shares the all-packs flag, so owning either counts as the same purchase.
        data["tx3packageall_feature_1"] = config.unlockAllPacks.IsBought;
        data[config.unlockAllPacksSpecialOffer.androidID] = config.unlockAllPacksSpecialOffer.IsBought;
        
        // put inapps information
        foreach ( var inapp in config.inappItems ) {
            // Consumables always map to false, so any consumable still owned is credited in
            // checkInventory.
            data[inapp.androidID] = false;
        }

        foreach ( var item in arg1 ) {
            // Only purchases Google reports as owned are processed, and each product id is looked
            // up in the map built above.
            checkInventory( item, data[item.productId] );
        }
    }

    /// <summary>
    /// Check inventory for purchases
    /// </summary>
    /// <param name="purchase"></param>
    /// <returns></returns>
    bool checkInventory( GooglePurchase purchase, bool bought ) {
        print( "################### checkInventory" );
        ProductInfo config = ProductInfo.Instance;
        foreach ( var item in ProductInfo.Instance.packages ) {
            if ( item.unlock != null && item.unlock.androidID == purchase.productId ) {
                GALocal.IAP( purchase.orderId, item.title, item.unlock.price );
                GALocal.TrackAllPurchases( item.title, false, item.unlock.price );
                // Example: after a reinstall, IsBought is false, so bought is false and the amount
                // is credited; on a later restore, bought is true and only the flag and analytics
                // repeat.
                item.unlock.IsBought = true;

                if ( !bought ) {
                    // The summer-sale bonus of 10000 is added on top of the normal amount; with an
                    // amount of 5000, the total credit is 15000.
                    if ( item.unlock.androidID == "tx3package1" && GSApp.IsSummerSale ) {
                        GSApp.Moneys += 10000;
                    }
                    GSApp.Moneys += item.unlock.amount;
                }

                Messenger.Invoke( "PurchaseSucceeded" );
                return true;
            }
        }

        if ( config.unlockAllPacks.androidID == purchase.productId
            || "tx3packageall_feature_1" == purchase.productId ) {
            GALocal.IAP( purchase.orderId, config.unlockAllPacks.title, config.unlockAllPacks.price );
            GALocal.TrackAllPurchases( config.unlockAllPacks.title, false, config.unlockAllPacks.price );
            config.unlockAllPacks.IsBought = true;

            if ( !bought ) {
                GSApp.Moneys += config.unlockAllPacks.amount;
            }

            Messenger.Invoke( "PurchaseSucceeded" );
            return true;
        }

        if ( config.unlockAllPacksSpecialOffer.androidID == purchase.productId ) {
            GALocal.IAP( purchase.orderId, config.unlockAllPacksSpecialOffer.title, config.unlockAllPacksSpecialOffer.price );
            GALocal.TrackAllPurchases( config.unlockAllPacksSpecialOffer.title, false, config.unlockAllPacksSpecialOffer.price );
            config.unlockAllPacksSpecialOffer.IsBought = true;

            if ( !bought ) {
                GSApp.Moneys += config.unlockAllPacksSpecialOffer.amount;
            }

            Messenger.Invoke( "PurchaseSucceeded" );
            return true;
        }

        // Consumables have no bought check: their amount is credited each time they show up as
        // owned. consumeProduct then asks Google Play to consume them so later inventory queries
        // stop reporting them.
        foreach ( var item in ProductInfo.Instance.inappItems ) {
            if ( item.androidID == purchase.productId ) {

                // "coins100_1" only sets a user flag and skips the GALocal.IAP and
                // TrackAllPurchases reporting; other consumables are reported with the consumable
                // flag set to true.
                if ( item.androidID == "coins100_1" ) {
                    GSApp.IsUserBuy100Coins = true;
                } else {
                    GALocal.IAP( purchase.orderId, item.name, item.price );
                    GALocal.TrackAllPurchases( item.name, true, item.price );
                }

                if ( purchase.productId == "coins1" && GSApp.IsSummerSale ) {
                    GSApp.Moneys += 10000;
                }

                GoogleIAB.consumeProduct( purchase.productId );

                GALocal.IAPCount( item.name, item.price );
                GSApp.Moneys += item.amount;
                item.IsBought = true;

                UI.instance.Message( string.Empty, Localizator.Get( LocalizatorStrings.ThxForPurchase ), ResultPopupCallback );
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Handle InApp purchases was consumed
    /// </summary>
    void HandleGoogleIABManagerconsumePurchaseSucceededEvent( GooglePurchase purchase ) {
        print( "################### HandleGoogleIABManagerconsumePurchaseSucceededEvent" );
        ProductInfo config = ProductInfo.Instance;
        foreach ( var item in ProductInfo.Instance.inappItems ) {
            if ( item.androidID == purchase.productId ) {
                GALocal.IAP( purchase.orderId, item.name, item.price );
                GALocal.IAPCount( item.name, item.price );

                if ( purchase.productId == "coins1" && GSApp.IsSummerSale ) {
                    GSApp.Moneys += 10000;
                }

                GSApp.Moneys += item.amount;
                item.IsBought = true;

                sendIAP( purchase, item.price );

                UI.instance.Message( string.Empty, Localizator.Get( LocalizatorStrings.ThxForPurchase ), ResultPopupCallback );
                return;
            }
        }
    }

    /// <summary>
    /// Handle InApp purchases is completed
    /// </summary>
    /// <param name="purchase"></param>
    void HandleIABAndroidManagerpurchaseSucceededEvent( GooglePurchase purchase ) {
        print( "################### HandleIABAndroidManagerpurchaseSucceededEvent" );
        // A fresh purchase always passes showMessage as true, so unlocks show the thank-you popup.
        checkPurchase( purchase, true );
    }

    /// <summary>
    /// For a consumable, this only requests consumption and raises "PurchaseSucceeded"; the
    /// currency is credited later in the consume-success handler. Package unlocks, all-packs and
    /// the special offer are credited, marked bought and verified here at once, with the popup only
    /// when showMessage is true.
    /// </summary>
    void checkPurchase( GooglePurchase purchase, bool showMessage ) {
        print( "################### checkPurchase" );
        ProductInfo config = ProductInfo.Instance;
        foreach ( var item in ProductInfo.Instance.inappItems ) {
            if ( item.androidID == purchase.productId ) {
                GoogleIAB.consumeProduct( purchase.productId );
                Messenger.Invoke( "PurchaseSucceeded" );
                return;
            }
        }
        foreach ( var item in ProductInfo.Instance.packages ) {
            // Package unlocks are credited with no bought check, unlike in checkInventory, because
            // this path only runs for new purchases.
            if ( item.unlock && item.unlock.androidID == purchase.productId ) {
                GALocal.IAP( purchase.orderId, item.title, item.unlock.price );
                if ( item.unlock.androidID == "tx3package1" && GSApp.IsSummerSale ) {
                    GSApp.Moneys += 10000;
                }
                GSApp.Moneys += item.unlock.amount;
                item.unlock.IsBought = true;
                if ( showMessage ) {
                    UI.instance.Message( string.Empty, Localizator.Get( LocalizatorStrings.ThxForPurchase ), ResultPopupCallback );
                }
                
                sendIAP( purchase, item.unlock.price );
                
                Messenger.Invoke( "PurchaseSucceeded" );
                return;
            }
        }
        // The two all-packs ids lead to the same unlockAllPacks entry, as in checkInventory.
        if ( config.unlockAllPacks.androidID == purchase.productId
            || "tx3packageall_feature_1" == purchase.productId ) {
            GALocal.IAP( purchase.orderId, config.unlockAllPacks.title, config.unlockAllPacks.price );
            GSApp.Moneys += config.unlockAllPacks.amount;
            config.unlockAllPacks.IsBought = true;
            if ( showMessage ) {
                UI.instance.Message( string.Empty, Localizator.Get( LocalizatorStrings.ThxForPurchase ), ResultPopupCallback );
            }

            sendIAP( purchase, config.unlockAllPacks.price );

            Messenger.Invoke( "PurchaseSucceeded" );
        }
        if ( config.unlockAllPacksSpecialOffer.androidID == purchase.productId ) {
            GALocal.IAP( purchase.orderId, config.unlockAllPacksSpecialOffer.title, config.unlockAllPacksSpecialOffer.price );
            GSApp.Moneys += config.unlockAllPacksSpecialOffer.amount;
            config.unlockAllPacksSpecialOffer.IsBought = true;
            if ( showMessage ) {
                UI.instance.Message( string.Empty, Localizator.Get( LocalizatorStrings.ThxForPurchase ), ResultPopupCallback );
            }

            sendIAP( purchase, config.unlockAllPacksSpecialOffer.price );

            Messenger.Invoke( "PurchaseSucceeded" );
        }
    }

    /// <summary>
    /// Sends the product id, the item's price as amount, the order id and the Google signature to
    /// IAPA for server-side verification.
    /// </summary>
    void sendIAP( GooglePurchase purchase, float amount ) {
        IAPA.IAPA.SendWithVerificationAndroid( purchase.productId, amount, purchase.orderId, purchase.signature );
    }

    #endregion
}
