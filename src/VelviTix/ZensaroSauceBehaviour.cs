using System;
using System.Collections;
using UnityEngine;

namespace VelviTix
{
    /// <summary>
    /// The SDK's object in the scene: starts ads and purchases, and runs delayed calls.
    /// </summary>
    public class ZensaroSauceBehaviour : MonoBehaviour
    {
        private static ZensaroSauceBehaviour _instance;

        /// <summary>
        /// A premium user gets empty banner and interstitial units, which also drops those left
        /// from an earlier scene. The SDK event is unsubscribed first so it is never added twice.
        /// </summary>
        private void Awake()
        {
            _instance = this;
            ZensaroSettings _settings = Resources.Load<ZensaroSettings>("ZensaroSettings");
            ZensaroAds.Init(_settings);
            ZensaroAds.SetInterstitialAdsDisplayConditions(_settings.delayBeforeFirstInterstitial, _settings.delayBetweenInterstitials, _settings.maxGamesBetweenInterstitials);
            bool _premium = ZensaroPremium.IsPremium();
            ZensaroAds.SetAdUnit(AdUnitType.Banner, _premium ? null : _settings.bannerAdUnit);
            ZensaroAds.SetAdUnit(AdUnitType.Interstitial, _premium ? null : _settings.interstitialAdUnit);
            ZensaroAds.SetAdUnit(AdUnitType.RewardedVideo, _settings.rewardedVideoAdUnit);
            MoPubManager.OnSdkInitializedEvent -= ZensaroAds.OnSdkInitializedEvent;
            MoPubManager.OnSdkInitializedEvent += ZensaroAds.OnSdkInitializedEvent;
            MoPubAndroid.InitializeSdk(_settings.rewardedVideoAdUnit);
            ZensaroIAP.Init(_settings.products);
        }

        public static void InvokeAfter(Action action, float delay)
        {
            _instance.StartCoroutine(InvokeAfterCoroutine(action, delay));
        }

        private static IEnumerator InvokeAfterCoroutine(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
