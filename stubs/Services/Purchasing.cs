// Stand-in for Unity IAP (UnityEngine.Purchasing), the in-app billing that PurchaseManager uses. There is no store:
// UnityPurchasing.Initialize answers OnInitialized at once with the products that the ConfigurationBuilder got, and
// every purchase answers unpaid (OnPurchaseFailed with PaymentDeclined). Only a test's own call,
// StandInStore.ApproveNextPurchase(), makes the next purchase go through (ProcessPurchase).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { UserCancelled, PaymentDeclined }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return transactionID != null; } }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();

        internal ProductCollection(List<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions) _products.Add(new Product(d));
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.Initialize(listener, builder);
        }
    }

    // The store itself, and the one call by which a test approves a purchase.
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static StandInStore _store;
        private static bool _approveNext;
        private static int _transactions;

        private readonly IStoreListener _listener;

        public ProductCollection products { get; private set; }

        private StandInStore(IStoreListener listener, ConfigurationBuilder builder)
        {
            _listener = listener;
            products = new ProductCollection(builder.products);
        }

        internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            _store = new StandInStore(listener, builder);
            listener.OnInitialized(_store, _store);
        }

        // Test only: the next InitiatePurchase is paid and answers ProcessPurchase instead of OnPurchaseFailed.
        public static void ApproveNextPurchase()
        {
            _approveNext = true;
        }

        public void InitiatePurchase(Product product)
        {
            if (!_approveNext)
            {
                Debug.Log("Store: purchase of " + product.definition.id + " not paid");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            _approveNext = false;
            _transactions++;
            product.transactionID = "standin-" + _transactions;
            Debug.Log("Store: purchase of " + product.definition.id + " approved");
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        // No earlier purchases to restore.
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }
    }
}
