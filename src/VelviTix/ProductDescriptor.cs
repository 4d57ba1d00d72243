/*
 * A serialized store product entry, set in the inspector: its price in USD, its store id and its
 * product type, each read through a getter.
 */
using UnityEngine.Purchasing;
namespace VelviTix
{
    [System.Serializable]
    internal class ProductDescriptor
    {
        [UnityEngine.Tooltip("The real price the user is paying in USD (eg: 2.99 if the user pays 2.99$ for the product)")]
        [UnityEngine.SerializeField]
        float _priceInUSD;
        [UnityEngine.Tooltip("The product identifier, as entered in stores. Usually of the form com.companyname.iap.productname")]
        [UnityEngine.SerializeField]
        string _productId;
        [UnityEngine.SerializeField]
        ProductType _type;
        public float getPriceInUSD()
        {
            return _priceInUSD;
        }
        public string getProductId()
        {
            return _productId;
        }
        public ProductType getType()
        {
            return _type;
        }
    }
}
