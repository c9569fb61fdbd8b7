// Stand-in for Unity IAP (UnityEngine.Purchasing): billing answers unpaid.
// ConfigurationBuilder collects the products to sell; StandardPurchasingModule is a plain token.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>The store module passed to ConfigurationBuilder.Instance. It carries nothing.</summary>
    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return instance; }
    }

    /// <summary>The product list given to UnityPurchasing.Initialize. A product id added twice is kept once (the first).</summary>
    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (string.IsNullOrEmpty(id)) throw new System.ArgumentException("A product needs an id.", nameof(id));
            foreach (var p in products)
                if (p.id == id) return this;
            products.Add(new ProductDefinition(id));
            return this;
        }

        internal IReadOnlyList<ProductDefinition> Products => products;
    }
}
