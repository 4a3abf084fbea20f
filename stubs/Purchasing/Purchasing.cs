// Stand-in for Unity IAP (UnityEngine.Purchasing): does no real billing; every purchase fails unpaid, only a test's own StoreStandIn.Pay(id) pays.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
    public enum PurchaseProcessingResult { Complete }

    public class Product
    {
        internal readonly string id;
        internal Product(string id)
        {
            this.id = id;
        }
    }

    public class PurchaseEventArgs
    {
        internal readonly Product product;
        internal PurchaseEventArgs(Product product)
        {
            this.product = product;
        }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        /// <summary>
        /// The module argument is ignored in this stub.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialization completes inside this call, so OnInitialized runs before Initialize
        /// returns and OnInitializeFailed is never raised, whereas Unity IAP initializes
        /// asynchronously and reports the result later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreStandIn.store = new StoreStandIn(listener, builder.products);
            listener.OnInitialized(StoreStandIn.store, StoreStandIn.store);
        }
    }

    public class StoreStandIn : IStoreController, IExtensionProvider
    {
        internal static StoreStandIn store;
        readonly IStoreListener listener;
        readonly List<Product> products;
        internal StoreStandIn(IStoreListener listener, List<Product> products)
        {
            this.listener = listener;
            this.products = new List<Product>(products);
        }
        public void InitiatePurchase(string productId)
        {
            Product p = products.Find(x => x.id == productId);
            listener.OnPurchaseFailed(p ?? new Product(productId),
                p == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
        }
        public static void Pay(string productId)
        {
            Product p = store.products.Find(x => x.id == productId);
            if (p == null)
            {
                store.InitiatePurchase(productId);
            }
            else
            {
                store.listener.ProcessPurchase(new PurchaseEventArgs(p));
            }
        }
    }
}
