// Stand-in for the UnityEngine.Purchasing store (Unity IAP): a billing stand-in that ANSWERS UNPAID.
// Every purchase fails with PaymentDeclined. Only an explicit FakeStore.MarkPaid(productId) call, which
// only a test makes, lets one purchase of that product succeed. No setting, environment variable or
// start option can mark a purchase paid, and none may be added.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        /// <summary>The listener hears OnInitialized (or OnInitializeFailed when no product was added) on the next frame.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            var store = new FakeStore(listener, builder.definitions);
            FakeStore.NextFrame(() =>
            {
                if (store.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>The store behind UnityPurchasing: prices from a table, every purchase declined unless a test paid for it.</summary>
    public class FakeStore : IStoreController, IExtensionProvider
    {
        /// <summary>Prices in the order products are added, for products missing from <see cref="prices"/>.</summary>
        static readonly decimal[] PriceTiers = { 0.99m, 1.99m, 4.99m, 9.99m, 19.99m, 49.99m, 99.99m };

        /// <summary>Price in US dollars per product id, read when the store initialises.</summary>
        public static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();

        static readonly Dictionary<string, int> paidMarks = new Dictionary<string, int>();
        static int nextTransaction = 1;

        readonly IStoreListener listener;
        Product purchasing;

        /// <summary>For tests only: the next purchase of this product is paid and succeeds. Each call pays for one purchase.</summary>
        public static void MarkPaid(string productId)
        {
            int count;
            paidMarks.TryGetValue(productId, out count);
            paidMarks[productId] = count + 1;
        }

        internal FakeStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions.Select((d, i) => new Product(d, Metadata(d.id, i), true)));
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (product == null) throw new ArgumentNullException("product");
            if (!product.availableToPurchase || products.WithID(product.definition.id) != product)
            {
                Fail(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (purchasing != null)
            {
                Fail(product, PurchaseFailureReason.ExistingPurchasePending);
                return;
            }
            if (!TakePaidMark(product.definition.id))
            {
                Fail(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            purchasing = product;
            NextFrame(() =>
            {
                purchasing = null;
                product.transactionID = "fake-" + nextTransaction++.ToString(CultureInfo.InvariantCulture);
                product.receipt = Receipt(product);
                try
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }

        void Fail(Product product, PurchaseFailureReason reason)
        {
            NextFrame(() => listener.OnPurchaseFailed(product, reason));
        }

        static bool TakePaidMark(string productId)
        {
            int count;
            if (!paidMarks.TryGetValue(productId, out count) || count <= 0) return false;
            if (count == 1) paidMarks.Remove(productId);
            else paidMarks[productId] = count - 1;
            return true;
        }

        static ProductMetadata Metadata(string id, int index)
        {
            decimal price;
            if (!prices.TryGetValue(id, out price)) price = PriceTiers[Math.Min(index, PriceTiers.Length - 1)];
            string text = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
            return new ProductMetadata(text, id, "", "USD", price);
        }

        static string Receipt(Product product)
        {
            var receipt = new Dictionary<string, object>
            {
                { "Store", "fake" },
                { "TransactionID", product.transactionID },
                { "Payload", "" }
            };
            return Newtonsoft.Json.JsonConvert.SerializeObject(receipt);
        }

        /// <summary>Runs the action on the next engine frame; an exception in the listener is logged, as the engine does.</summary>
        internal static void NextFrame(Action action)
        {
            int frame = Time.frameCount;
            Action tick = null;
            tick = () =>
            {
                if (Time.frameCount <= frame) return;
                EngineLoop.FrameUpdated -= tick;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            };
            EngineLoop.FrameUpdated += tick;
        }
    }
}
