// Stand-in for Unity IAP (UnityEngine.Purchasing): billing answers unpaid.
// The purchase event and the result/failure enums handed to an IStoreListener.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable = 2,
        PaymentDeclined = 5
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable = 1
    }

    /// <summary>A paid purchase. Only BillingStandIn.CompletePurchaseForTest creates one.</summary>
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }
}
