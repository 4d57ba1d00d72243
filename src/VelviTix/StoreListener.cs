/*
 * Connects the game to Unity IAP. Init registers the products and starts initialisation, and the
 * store then calls back into OnInitialized or OnInitializeFailed, ProcessPurchase and
 * OnPurchaseFailed. Purchases requested before initialisation finishes are queued and replayed
 * once it does. Each delivered purchase has its receipt checked locally before the game's purchase
 * handler is told. A restore on iOS uses shared flags so that ProcessPurchase can tell the restore
 * callback whether any valid purchase came through.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
namespace VelviTix
{
    class StoreListener : IStoreListener
    {
        bool _isInitialized = false;
        bool _isRestoringPurchases = false;
        /// <summary>
        /// Set by ProcessPurchase while a restore is running, and read by the restore callback to
        /// decide whether to enable premium.
        /// </summary>
        bool _hasRestoredValidPurchase = false;
        private List<string> _pendingPurchases = new List<string>();
        IStoreController _storeController;
        IExtensionProvider _storeExtensionProvider;
        /*
       * Initializes Unity IAP
       */
        internal void Init(ProductDescriptor[] products)
        {
            var module = StandardPurchasingModule.Instance();
            var builder = ConfigurationBuilder.Instance(module);
            foreach (var product in products)
            {
                builder.AddProduct(product.getProductId(), product.getType());
            }
            UnityPurchasing.Initialize(this, builder);
        }
        /*
        * Initiates the buy workflow on the store
        */
        internal void BuyProduct(string productId)
        {
            if (!_isInitialized)
            {
                Debug.Log("Purchase manager is not yet initialized, enqueuing purchase ...");
                _pendingPurchases.Add(productId);
                return;
            }
            Debug.Log("Purchasing product with ID " + productId + ". Searching for product ...");
            var product = _storeController.products.WithID(productId);
            // An unknown id throws rather than reporting a failure, so callers must pass only ids
            // registered in Init.
            if (product == null)
            {
                throw new Exception("No product with ID " + productId);
            }
            if (!product.availableToPurchase)
            {
                Debug.Log("The product is not available!");
                // An unavailable product takes the same failure path as a store-reported failure,
                // so the game handles both alike.
                OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            Debug.Log("Product found, purchasing ...");
            _storeController.InitiatePurchase(product);
        }
        /* 
        *  Initiates transactions restoration on the store.
        */
        internal void RestorePurchases()
        {
            // Restore runs only on iPhone; on other platforms it returns before the extension
            // provider is touched.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                Debug.Log("Restore purchases is not supported on this platform.");
                return;
            }
            IAppleExtensions appleExtensions = _storeExtensionProvider.GetExtension<IAppleExtensions>();
            _isRestoringPurchases = true;
            _hasRestoredValidPurchase = false;
            // The callback can fire more than once, and each time it checks whether
            // ProcessPurchase saw a valid restored purchase since the flags were reset.
            appleExtensions.RestoreTransactions((result) =>
            {
                if (!result)
                {
                    Debug.Log("Restoration process failed.");
                }
                else
                {
                    Debug.Log("Restoration process succeeded. It may succeed multiple times, don't worry.");
                    if (_hasRestoredValidPurchase)
                    {
                        Debug.Log("恢复购买成功");
                        ZensaroPremium.EnablePremium();
                    }
                    else
                    {
                        Debug.Log("No validated purchase was restored.");
                    }
                }
                _isRestoringPurchases = false;
            });
        }
        /*
        * Initialization
        */
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("Purchase manager initialized succesfully.");
            _storeController = controller;
            _storeExtensionProvider = extensions;
            // Set before the queue is replayed, so each BuyProduct call below goes to the store
            // instead of adding to the list being iterated, which would throw.
            _isInitialized = true;
            if (_pendingPurchases.Count > 0)
            {
                Debug.Log("Processing " + _pendingPurchases.Count + " pending purchase requests ...");
                foreach (var productId in _pendingPurchases)
                {
                    BuyProduct(productId);
                }
            }
            // Cleared after the loop, since changing a List<T> during foreach throws.
            _pendingPurchases.Clear();
        }
        public void OnInitializeFailed(InitializationFailureReason reason)
        {
            Debug.Log("内购初始化失败");
            Debug.Log("Purchase manager failed to initialize : " + reason);
            ZensaroIAP.OnInitializeFailed(reason);
        }
        /*
        * Purchase notification
        */
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchase)
        {
            bool isValidPurchase = true;
            string bundleId = null;
            bundleId = Application.identifier;
            // Receipts are checked against the Google Play, Apple and Unity channel tangle data
            // and the app's bundle identifier; a rejected receipt throws.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityChannelTangle.Data(), bundleId);
            try
            {
                validator.Validate(purchase.purchasedProduct.receipt);
            }
            catch (IAPSecurityException exc)
            {
                Debug.Log("Invalid receipt, not unlocking content, msg: '" + exc.Message + "'");
                isValidPurchase = false;
            }
            catch (Exception exc)
            {
                Debug.Log("Invalid receipt, msg: '" + exc.Message + "'");
                isValidPurchase = false;
            }
            if (isValidPurchase)
            {
                Debug.Log("Purchase complete for product with ID " + purchase.purchasedProduct.definition.id);
                if (_isRestoringPurchases)
                {
                    _hasRestoredValidPurchase = true;
                }
                ZensaroIAP.ProcessPurchase(purchase.purchasedProduct, _isRestoringPurchases);
            }
            else
            {
                Debug.Log("Invalid purchase signature, aborting.");
                // A rejected receipt is reported to the game as PaymentDeclined.
                ZensaroIAP.OnPurchaseFailed(purchase.purchasedProduct.definition.id, PurchaseFailureReason.PaymentDeclined);
            }
            // Complete is returned for valid and invalid purchases alike, so Unity IAP treats the
            // transaction as finished and does not deliver it again.
            return PurchaseProcessingResult.Complete;
        }
        /*
       * Purchase failed
       */
        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("购买失败");
            Debug.Log("Purchasing product with ID " + product.definition.id + " failed : " + reason);
            ZensaroIAP.OnPurchaseFailed(product.definition.id, reason);
        }
    }
}
