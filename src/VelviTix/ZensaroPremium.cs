/*
 * Persists a premium flag in PlayerPrefs and, the first time it is enabled, clears the banner and
 * interstitial ad units so those ads stop.
 */
using UnityEngine;

namespace VelviTix
{
    internal static class ZensaroPremium
    {
        private const string PrefsPremium = "ZensaroSauce.Premium";

        public static void EnablePremium()
		{
            if (IsPremium())
			{
                Debug.LogError("User is already premium, you should not be calling this method more than once, when the user bought your NO ADS in-app product");
                return;
            }
            Debug.Log("User is now PREMIUM");
            PlayerPrefs.SetInt(PrefsPremium, 1);
            ZensaroAds.SetAdUnit(AdUnitType.Banner, null);
            ZensaroAds.SetAdUnit(AdUnitType.Interstitial, null);
        }

        public static bool IsPremium()
		{
            // Only the stored value 1 counts as premium; a missing key defaults to 0.
            return (PlayerPrefs.GetInt(PrefsPremium, 0) == 1);
        }
    }
}
