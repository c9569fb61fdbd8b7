// Stand-in for Unity IAP (UnityEngine.Purchasing): billing answers unpaid.
//
// ONLY TESTS MAY CALL THIS. Nothing in the game, the stubs or the example host calls it, and no
// key, setting, environment variable or host command leads to it. It is the one way a product
// becomes paid: a test's own explicit call.
using System;

namespace UnityEngine.Purchasing
{
    public static class BillingStandIn
    {
        /// <summary>
        /// For tests only: delivers a paid purchase of <paramref name="productId"/> to
        /// <paramref name="listener"/> by calling its ProcessPurchase, and returns its answer.
        /// The listener must have been initialized through UnityPurchasing.Initialize, and the
        /// product must be one its builder added.
        /// </summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(IStoreListener listener, string productId)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            var controller = UnityPurchasing.ControllerOf(listener)
                ?? throw new InvalidOperationException("This listener was never initialized by UnityPurchasing.Initialize.");
            var product = controller.products.WithID(productId)
                ?? throw new ArgumentException("No product '" + productId + "' was configured.", nameof(productId));
            return listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
