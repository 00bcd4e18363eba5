using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Lowriders_Client.logic.BuyBundle
{
    /// <summary>
    /// The in-app store: sets up the gold packs with the billing SDK, starts purchases and reports each
    /// completed one by its product id.
    /// </summary>
    public class LowridersIAP : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// The store products, all consumable gold packs.
        /// </summary>
        private static readonly string[] ProductIds =
        {
            "gold_pack_1", "gold_pack_2", "gold_pack_3", "gold_pack_4", "gold_pack_5", "gold_pack_6",
        };

        private IStoreController _storeController;
        private IExtensionProvider _extensionProvider;

        /// <summary>
        /// Raised with the product id of each completed purchase.
        /// </summary>
        public event Action<string> PurchaseCallback;

        private bool IsInitialized
        {
            get { return _storeController != null && _extensionProvider != null; }
        }

        private void Awake()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var id in ProductIds)
            {
                builder.AddProduct(id, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Starts buying the product; the result comes later through PurchaseCallback, or only a log
        /// line when the purchase fails.
        /// </summary>
        public void Buy(string productId)
        {
            if (!IsInitialized)
            {
                Debug.Log("IAP: store not initialized, cannot buy " + productId);
                return;
            }
            var product = _storeController.products.WithID(productId);
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("IAP: product not available " + productId);
                return;
            }
            _storeController.InitiatePurchase(product);
        }

        /// <summary>
        /// The store's product with this id (price and titles in its metadata), or null before the
        /// store is ready or for an unknown id.
        /// </summary>
        public Product GetProductDataByID(string productId)
        {
            if (!IsInitialized)
            {
                return null;
            }
            return _storeController.products.WithID(productId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _extensionProvider = extensions;
            Debug.Log("IAP: initialized with " + controller.products.all.Length + " products");
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("IAP: initialization failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var product = e.purchasedProduct;
            string productId = product.definition.id;
            if (!ProductIds.Contains(productId))
            {
                Debug.Log("IAP: unknown product purchased " + productId);
                return PurchaseProcessingResult.Complete;
            }
            if (PurchaseCallback != null)
            {
                PurchaseCallback(productId);
            }
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log("IAP: purchase of " + product.definition.id + " failed: " + failureReason);
        }
    }
}
