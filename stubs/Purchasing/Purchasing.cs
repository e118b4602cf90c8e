// Stand-in for Unity IAP, namespace UnityEngine.Purchasing, as src/Purchaser.cs calls it.
// There is no store here: UnityPurchasing.Initialize at once hands the listener a controller
// holding the products added to the builder, and every purchase fails unpaid
// (OnPurchaseFailed, PaymentDeclined). Only a test may set UnityPurchasing.ApproveForTests;
// while it is true a purchase is approved and the listener's ProcessPurchase runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    // Initialization never fails here, so no reason is ever given.
    public enum InitializationFailureReason
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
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
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        // No store maps ids here, so the store's id is the general one.
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id)
        {
            this.id = id;
            this.storeSpecificId = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            this.availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        // The product with this id, or null when none was added.
        public Product WithID(string id)
        {
            foreach (Product product in all)
            {
                if (string.Equals(product.definition.id, id, StringComparison.Ordinal))
                {
                    return product;
                }
            }
            return null;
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

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // A second product with the same id is ignored. The type changes nothing here: no
        // purchase is remembered, consumable or not.
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            foreach (ProductDefinition definition in definitions)
            {
                if (string.Equals(definition.id, id, StringComparison.Ordinal))
                {
                    return this;
                }
            }
            definitions.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // For tests only: while true, a purchase is approved and ProcessPurchase runs; otherwise
        // it fails unpaid. Nothing in the game, the stubs or the example sets it. A test that
        // sets it puts it back to false when done.
        public static bool ApproveForTests { get; set; }

        // Answers at once: the listener's OnInitialized gets a controller holding the products
        // added to the builder.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.definitions)
            {
                products.Add(new Product(definition));
            }
            StoreController controller = new StoreController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                if (ApproveForTests)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
            private readonly AppleExtensions apple = new AppleExtensions();

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (apple is T extension)
                {
                    return extension;
                }
                return default(T);
            }
        }

        // Nothing was ever paid here, so there is nothing to restore: the callback hears success
        // and no ProcessPurchase follows.
        private class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}
