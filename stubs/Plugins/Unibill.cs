// Stand-in for the Unibill billing plug-in: ready at once with the products the host lists;
// every purchase answers unpaid (failed). Only a test's own call may complete a purchase.
using System;
using UnityEngine;

public enum UnibillState
{
    SUCCESS,
    SUCCESS_WITH_ERRORS,
    CRITICAL_ERROR
}

public class PurchasableItem
{
    public PurchasableItem(string id, decimal priceInLocalCurrency, string isoCurrencySymbol)
    {
        Id = id;
        this.priceInLocalCurrency = priceInLocalCurrency;
        this.isoCurrencySymbol = isoCurrencySymbol;
        receipt = string.Empty;
    }

    public string Id { get; private set; }
    public decimal priceInLocalCurrency { get; private set; }
    public string isoCurrencySymbol { get; private set; }
    public string receipt { get; internal set; }
}

public class PurchaseEvent
{
    public PurchaseEvent(PurchasableItem item)
    {
        PurchasedItem = item;
    }

    public PurchasableItem PurchasedItem { get; private set; }
}

public static class Unibiller
{
    static PurchasableItem[] inventory = new PurchasableItem[0];

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    // Subscribed to by the game, never raised here (no restore, cancel or deferred payment).
#pragma warning disable CS0067
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseDeferred;
#pragma warning restore CS0067

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return inventory; }
    }

    // Host side: the products the store offers; kept across Initialise calls.
    public static void SetInventory(params PurchasableItem[] items)
    {
        inventory = items;
        Debug.Log("[Unibill] inventory of " + items.Length + " products");
    }

    public static void Initialise(object ignored)
    {
        Debug.Log("[Unibill] initialised, ready");
        Action<UnibillState> handler = onBillerReady;
        if (handler != null)
        {
            handler(UnibillState.SUCCESS);
        }
    }

    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        Debug.Log("[Unibill] purchase of " + item.Id + " answered unpaid: failed");
        Action<PurchasableItem> handler = onPurchaseFailed;
        if (handler != null)
        {
            handler(item);
        }
    }

    // Test only: completes a purchase as the store would after payment.
    public static void CompletePurchaseForTest(PurchasableItem item)
    {
        item.receipt = "stand-in receipt for " + item.Id;
        Debug.Log("[Unibill] purchase of " + item.Id + " completed (test)");
        Action<PurchaseEvent> handler = onPurchaseCompleteEvent;
        if (handler != null)
        {
            handler(new PurchaseEvent(item));
        }
        Unibill.Impl.GooglePlayBillingService.RaisePurchaseConfirmed(item.Id);
    }
}

namespace Unibill.Impl
{
    public static class GooglePlayBillingService
    {
        public static event Action<string> onPurchaseConfirmed;

        internal static void RaisePurchaseConfirmed(string id)
        {
            Action<string> handler = onPurchaseConfirmed;
            if (handler != null)
            {
                handler(id);
            }
        }
    }
}
