// Stand-in for Unity IAP (UnityEngine.Purchasing): billing answers unpaid.
// Initialize builds the product collection and answers OnInitialized at once: each product has its
// price from the listing the host sets, and one not listed is unavailable. Every purchase ends in
// OnPurchaseFailed (PaymentDeclined, or ProductUnavailable for an unlisted product); restore finds
// nothing. No setting, key or environment turns a purchase into a paid one.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// The store's listing, as its console holds it: product id to localized price text, set by
        /// the host. A product the game adds that is not listed is unavailable, with no price.
        /// </summary>
        public static Dictionary<string, string> Listing = new Dictionary<string, string>();

        static readonly ConditionalWeakTable<IStoreListener, StandInStoreController> controllers =
            new ConditionalWeakTable<IStoreListener, StandInStoreController>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            if (builder == null) throw new ArgumentNullException(nameof(builder));
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = new List<Product>();
            foreach (var d in builder.Products)
                products.Add(new Product(d, new ProductMetadata(Listing.TryGetValue(d.id, out var price) ? price : ""), price != null));
            var controller = new StandInStoreController(listener, new ProductCollection(products));
            controllers.AddOrUpdate(listener, controller);
            listener.OnInitialized(controller, new StandInExtensionProvider());
        }

        internal static StandInStoreController ControllerOf(IStoreListener listener)
        {
            return listener != null && controllers.TryGetValue(listener, out var c) ? c : null;
        }
    }

    sealed class StandInStoreController : IStoreController
    {
        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            Listener = listener;
            this.products = products;
        }

        internal IStoreListener Listener { get; }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (product == null) return; // nothing to buy, nothing to answer
            // Billing answers unpaid: a listed product is always declined.
            Listener.OnPurchaseFailed(product, product.availableToPurchase ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable);
        }
    }

    sealed class StandInAppleExtensions : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            callback?.Invoke(false); // nothing restored
        }
    }

    sealed class StandInExtensionProvider : IExtensionProvider
    {
        readonly StandInAppleExtensions apple = new StandInAppleExtensions();

        public T GetExtension<T>() where T : IStoreExtension
        {
            return apple is T t ? t : default(T);
        }
    }
}
