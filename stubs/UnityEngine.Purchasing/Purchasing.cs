// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that can't be had here.
// It answers unpaid: a purchase is declined. Only a test's own call sets Store.answersPaid; then a
// purchase goes through, and the product keeps its receipt for later starts and restores.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {

    public enum ProductType { NonConsumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { UserCancelled }

    public interface IStoreListener {

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController {

        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension {
    }

    public interface IExtensionProvider {

        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension {

        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition {

        public string id;
    }

    public class Product {

        public ProductDefinition definition;
        public bool availableToPurchase;
        public bool hasReceipt;
    }

    public class ProductCollection {

        internal List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs {

        public Product purchasedProduct;
    }

    public class StandardPurchasingModule {

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder {

        internal List<string> ids = new List<string>();

        /// <summary>
        /// The module is ignored here.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) {

            ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing {

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {

            Store store = new Store { listener = listener };
            foreach (string id in builder.ids) {

                store.products.all.Add(new Product { definition = new ProductDefinition { id = id }, availableToPurchase = true, hasReceipt = Store.owned.Contains(id) });
            }
            // The listener hears at once, inside Initialize; Unity IAP answers later, once the
            // store has replied.
            listener.OnInitialized(store, store);
        }
    }

    // The store's side: the products, and what this process has bought.
    public class Store : IStoreController, IExtensionProvider, IAppleExtensions {

        public static bool answersPaid = false;
        public static HashSet<string> owned = new HashSet<string>();

        internal IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product) {

            Console.WriteLine("store: " + product.definition.id + " asked for, " + (answersPaid ? "bought" : "declined"));
            if (!answersPaid) {

                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            owned.Add(product.definition.id);
            product.hasReceipt = true;
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        /// <summary>
        /// Here this works on any platform and replays every owned product; Unity IAP offers it
        /// only through the Apple store.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) {

            foreach (Product product in products.all.Where(p => owned.Contains(p.definition.id))) {

                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            callback(true);
        }
    }
}
