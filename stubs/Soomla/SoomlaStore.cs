// Stand-in for the Soomla Store plug-in: the store initialises at once; a market purchase is answered
// unpaid (cancelled) unless a test has set SoomlaStore.TestAnswersPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Debug.LogError(tag + ": " + message);
        }
    }
}

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        // Test hook: when true, a purchase is answered paid. Only tests set it.
        public static bool TestAnswersPaid;

        static IStoreAssets _assets;

        public static bool Initialized { get; private set; }

        public static void Initialize(IStoreAssets storeAssets)
        {
            _assets = storeAssets;
            Initialized = true;
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }

        /// <summary>
        /// This does nothing here, unlike Soomla, which asks the market for the items the user
        /// owns.
        /// </summary>
        public static void RefreshInventory()
        {
        }

        /// <summary>
        /// No billing service is contacted here, unlike Soomla: the purchase ends at once,
        /// cancelled unless TestAnswersPaid is set, and a paid answer carries a made-up receipt
        /// signed "test".
        /// </summary>
        public static void BuyMarketItem(string productId, string payload)
        {
            VirtualGood good = _assets == null ? null : Array.Find(_assets.GetGoods(),
                g => g.PurchaseType is PurchaseWithMarket && ((PurchaseWithMarket)g.PurchaseType).ProductId == productId);
            if (good == null)
            {
                StoreEvents.OnUnexpectedStoreError?.Invoke(0);
                return;
            }
            StoreEvents.OnMarketPurchaseStarted?.Invoke(good);
            if (!TestAnswersPaid)
            {
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(good);
                return;
            }
            var extra = new Dictionary<string, string>
            {
                { "originalJson", "{\"productId\":\"" + productId + "\",\"purchaseState\":0}" },
                { "signature", "test" }
            };
            StoreEvents.OnMarketPurchase?.Invoke(good, payload, extra);
            StoreEvents.OnItemPurchased?.Invoke(good, payload);
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketRefund;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<EquippableVG> OnGoodEquipped;
        public static Action<EquippableVG> OnGoodUnEquipped;
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static Action OnBillingSupported;
        public static Action OnBillingNotSupported;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action OnRestoreTransactionsStarted;
        public static Action<bool> OnRestoreTransactionsFinished;
        public static Action<int> OnUnexpectedStoreError;
        public static Action OnSoomlaStoreInitialized;
        public static Action OnIabServiceStarted;
        public static Action OnIabServiceStopped;
    }
}
