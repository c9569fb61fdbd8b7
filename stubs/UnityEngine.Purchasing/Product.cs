// Stand-in for Unity IAP (UnityEngine.Purchasing): billing answers unpaid.
// Products, their definitions and store metadata, and the collection the controller holds.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    /// <summary>A product as the game added it; its store-specific id is the same id.</summary>
    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }

        public string id { get; }
        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
    }

    public class ProductCollection
    {
        readonly List<Product> products = new List<Product>();

        internal ProductCollection(IEnumerable<Product> products) { this.products.AddRange(products); }

        /// <summary>The product with this id, or null when the store was not configured with it.</summary>
        public Product WithID(string id)
        {
            foreach (var p in products)
                if (p.definition.id == id) return p;
            return null;
        }
    }
}
