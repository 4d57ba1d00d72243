/*
 * Static in-app purchase facade that forwards buy and restore requests to a StoreListener and
 * routes store callbacks back to a registered IPurchaseDelegate. SetPurchaseDelegate must be
 * called before Init, BuyProduct or RestorePurchases, which throw otherwise. Init keeps the
 * product list, which GetProductPriceInUSD later uses to price completed purchases for analytics.
 */
using System;
using UnityEngine.Purchasing;
using UnityEngine;

namespace VelviTix
{
    internal class ZensaroIAP
    {
        static private ProductDescriptor[] _products;
        static private IPurchaseDelegate _purchaseDelegate;
        static private StoreListener _storeListener;
        static public void BuyProduct(string productId)
        {
            if (_purchaseDelegate == null)
            {
                throw (new Exception("No registered purchase delegate!"));
            }
            Debug.Log(productId);
            _storeListener.BuyProduct(productId);
		}
		static internal float GetProductPriceInUSD(string productId)
		{
			// Linear search by id; the first match wins, and an unknown id throws.
			for (int i = 0; i < _products.Length; i++) {

				if (_products [i].getProductId ().Equals (productId)) {

					return _products [i].getPriceInUSD ();
				}
			}

			throw(new Exception("Unknown product : " + productId));
		}
		
		static public void Init(ProductDescriptor[] products)
        {
            // A null or empty list returns before the delegate check, so no store listener is
            // created and _storeListener stays as it was.
            if (products == null || products.Length == 0)
            {			
                return;
            }
            if (_purchaseDelegate == null)
            {
                throw new System.Exception("No purchase delegate registered! You have to register one at the startup of your app!");
            }
            Debug.Log("Intializing IAP system with " + products.Length + " products ...");
            _products = products;

            _storeListener = new StoreListener();
            _storeListener.Init(products);
		}
        static internal void OnInitializeFailed(InitializationFailureReason reason)
        {
            _purchaseDelegate.OnInitializeFailure(reason);
        }

      
        static internal void OnPurchaseFailed(string productId, PurchaseFailureReason reason)
        {
            _purchaseDelegate.OnPurchaseFailure(productId, reason);
        }
        static internal void ProcessPurchase(Product product, bool isPurchaseRestored)
        {
            _purchaseDelegate.OnPurchaseComplete(product.definition.id);
            // Restored purchases still notify the delegate but are not tracked; a new purchase
            // whose id is missing from the Init list makes GetProductPriceInUSD throw after the
            // delegate was already told.
            if (!isPurchaseRestored)
            {
                ZensaroAnalytics.TrackPurchase(product, GetProductPriceInUSD(product.definition.id));
            }
        }
		

        static public void RestorePurchases()
        {
            if (_purchaseDelegate == null)
            {
                throw (new Exception("No registered purchase delegate!"));
            }
            _storeListener.RestorePurchases();
		}

        static public void SetPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
        {
            _purchaseDelegate = purchaseDelegate;
        }
	}
}
