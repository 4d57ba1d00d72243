/*
 * Passes the game's ad and purchase requests to the ZensaroAds and ZensaroIAP static calls, and
 * registers itself in Awake as the purchase delegate that receives store callbacks. A completed
 * purchase of the no-ads product turns premium on; initialization and purchase failures are only
 * logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using VelviTix;

/// <summary>
/// The game's side of ads and purchases. It must wake before ZensaroSauceBehaviour, which starts
/// the store and needs this purchase delegate.
/// </summary>
public class AdsManager : MonoBehaviour, IPurchaseDelegate
{
	public const string NoAdsProductId = "com.example.game.noads";

	public static AdsManager instance;

	private void Awake()
	{
		// instance is set only in Awake, so calls through it before then find null.
		instance = this;
		ZensaroIAP.SetPurchaseDelegate(this);
	}

	public bool IsRewardedVideoAvailable()
	{
		return ZensaroAds.IsRewardedVideoAvailable();
	}

	public void ShowInterstitial(Action onComplete)
	{
		ZensaroAds.ShowInterstitial(onComplete);
	}

	public void ShowVideo(Action<bool> onComplete)
	{
		ZensaroAds.ShowRewardedVideo(onComplete);
	}

	public void BuyNoAds()
	{
		ZensaroIAP.BuyProduct(NoAdsProductId);
	}

	public void RestorePurchases()
	{
		ZensaroIAP.RestorePurchases();
	}

	public void OnInitializeFailure(InitializationFailureReason reason)
	{
		Debug.Log("Store initialization failed: " + reason);
	}

	public void OnInitializeSuccess()
	{
	}

	public void OnPurchaseComplete(string productId)
	{
		// Completed purchases of any other product id are ignored.
		if (productId == NoAdsProductId)
		{
			ZensaroPremium.EnablePremium();
		}
	}

	public void OnPurchaseFailure(string productId, PurchaseFailureReason reason)
	{
		Debug.Log("Purchase of " + productId + " failed: " + reason);
	}
}
