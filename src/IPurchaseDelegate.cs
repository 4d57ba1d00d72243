/*
 * Callbacks that report store initialization and purchase outcomes, with Unity Purchasing failure
 * reasons.
 */
using UnityEngine.Purchasing;

public interface IPurchaseDelegate
{
	void OnInitializeFailure(InitializationFailureReason reason);

	void OnInitializeSuccess();

	void OnPurchaseComplete(string productId);

	void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}
