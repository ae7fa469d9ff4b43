// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: it initialises and lists
// the products added, answers every purchase unpaid (OnPurchaseFailed) unless a test's own call
// approved that product, and finds nothing to restore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here; Unity IAP takes this from the store's product data.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> _products = new List<Product>();

        public Product WithID(string id) => _products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        /// <summary>
        /// The module arguments are ignored here; in Unity IAP they choose and configure the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] modules) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static readonly List<string> _approved = new List<string>();

        /// <summary>
        /// Initialisation here succeeds at once, within this call, and also drops any approvals
        /// left from before; Unity IAP initialises asynchronously and can report failure through
        /// OnInitializeFailed.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            _approved.Clear();
            var store = new Store(listener);
            store.products._products.AddRange(builder._products.Select(d => new Product(d)));
            listener.OnInitialized(store, store);
        }

        /// <summary>Only a test calls this: the next purchase of that product is paid.</summary>
        public static void ApproveNextPurchase(string productId) => _approved.Add(productId);

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;

            public Store(IStoreListener listener)
            {
                _listener = listener;
            }

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (_approved.Remove(product.definition.id))
                {
                    // The returned result is ignored here, so Pending leaves nothing open to
                    // confirm later, unlike Unity IAP.
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            /// <summary>
            /// Reports success without replaying any earlier purchase through ProcessPurchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(true);

            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
            }
        }
    }
}
