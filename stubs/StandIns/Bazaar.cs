// Stand-in for the Cafe Bazaar in-app billing plug-in (namespace BazaarPlugin). It answers as a
// store with no payment made: a purchase fails, unless a test's own call (testPurchase) makes one
// succeed. Events come on the next frame, as the plug-in's callbacks do.
using System;
using System.Collections.Generic;
using StandIns;

namespace BazaarPlugin
{
    public class BazaarPurchase
    {
        public string ProductId { get; internal set; }
    }

    public class BazaarSkuInfo
    {
    }

    public static class IABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<BazaarPurchase>, List<BazaarSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<List<BazaarSkuInfo>> querySkuDetailsSucceededEvent;
        public static event Action<string> querySkuDetailsFailedEvent;
        public static event Action<List<BazaarPurchase>> queryPurchasesSucceededEvent;
        public static event Action<string> queryPurchasesFailedEvent;
        public static event Action<BazaarPurchase> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<BazaarPurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { Engine.Post(() => billingSupportedEvent?.Invoke()); }
        internal static void PurchaseSucceeded(BazaarPurchase p) { Engine.Post(() => purchaseSucceededEvent?.Invoke(p)); }
        internal static void PurchaseFailed(string e) { Engine.Post(() => purchaseFailedEvent?.Invoke(e)); }
        internal static void ConsumeSucceeded(BazaarPurchase p) { Engine.Post(() => consumePurchaseSucceededEvent?.Invoke(p)); }
        internal static void ConsumeFailed(string e) { Engine.Post(() => consumePurchaseFailedEvent?.Invoke(e)); }
    }

    public static class BazaarIAB
    {
        static readonly HashSet<string> owned = new HashSet<string>();

        public static void init(string publicKey)
        {
            IABEventManager.BillingSupported();
        }

        /// <summary>
        /// Always fails and ignores the product id; the real plug-in opens the store's purchase
        /// flow.
        /// </summary>
        public static void purchaseProduct(string productId)
        {
            IABEventManager.PurchaseFailed("User canceled the purchase");
        }

        // Only a test calls this: the store reports the product bought.
        public static void testPurchase(string productId)
        {
            owned.Add(productId);
            IABEventManager.PurchaseSucceeded(new BazaarPurchase { ProductId = productId });
        }

        public static void consumeProduct(string productId)
        {
            if (owned.Remove(productId))
            {
                IABEventManager.ConsumeSucceeded(new BazaarPurchase { ProductId = productId });
            }
            else
            {
                IABEventManager.ConsumeFailed("Item not owned: " + productId);
            }
        }

        internal static void Reset()
        {
            owned.Clear();
        }
    }
}
