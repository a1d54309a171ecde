// Stands in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid unless a test approves the purchase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { UserCancelled }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string s in stores)
                byStore[s] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The price string stays a fixed placeholder in this stub. Unity IAP fills it with the
        /// store's localized price after initialization.
        /// </summary>
        public string localizedPriceString = "--";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        /// <summary>
        /// The module argument is ignored here.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The product type is ignored in this stub. Unity IAP records it in the product
        /// definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.IPhonePlayer ? AppleAppStore.Name : GooglePlay.Name;
            string storeId;
            if (!storeIDs.byStore.TryGetValue(store, out storeId))
                storeId = id;
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId } });
            return this;
        }
    }

    public static class StoreStandIn
    {
        internal static List<string> approved = new List<string>();

        public static void ApproveNextPurchase(string productId)
        {
            approved.Add(productId);
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            // In this stub, initialization succeeds at once and synchronously, and
            // OnInitializeFailed is never called. Unity IAP reports either outcome later, after
            // contacting the store.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(Product product)
            {
                string id = product.definition.id;
                if (StoreStandIn.approved.Remove(id))
                {
                    Console.WriteLine("[Store] purchase " + id + ": paid");
                    // The returned result is ignored here, so a Pending purchase is never
                    // delivered again. Unity IAP keeps redelivering it until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    Console.WriteLine("[Store] purchase " + id + ": not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // This stub reports success without replaying any purchase. Unity IAP sends
                // restored purchases through ProcessPurchase.
                Console.WriteLine("[Store] restore: nothing to restore");
                callback(true);
            }
        }
    }
}
