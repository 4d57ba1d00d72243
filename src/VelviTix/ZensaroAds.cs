/*
 * Static ad coordinator that holds at most one banner, one interstitial and one rewarded video
 * object, plus the interstitial display conditions. Init must run first, because it creates the
 * conditions object that OnGamePlayed and ShowInterstitial dereference. SetAdUnit replaces an ad
 * object after destroying the old one; an empty unit leaves the slot null, and premium users get
 * no interstitial. When the SDK reports initialization, OnSdkInitializedEvent requests the banner
 * and, with AutoFetch on, fetches the full-screen ads that already exist.
 */
using System;
using UnityEngine;

namespace VelviTix
{
    internal static class ZensaroAds
    {
        /// <summary>
        /// When false, OnSdkInitializedEvent skips fetching the rewarded and interstitial ads; it
        /// is read nowhere else.
        /// </summary>
        static public bool AutoFetch = true;
        static private BannerAd _bannerAd;
        static private InterstitialAd _interstitialAd;
        /// <summary>
        /// Null until Init or SetInterstitialAdsDisplayConditions runs; each call replaces the
        /// previous instance rather than updating it.
        /// </summary>
        static private InterstitialAdDisplayConditions _interstitialAdDisplayConditions;
        static private RewardedVideoAd _rewardedVideoAd;
        static public void HideBanner()
        {
            if (_bannerAd != null)
            {
                Debug.Log("Hiding banner ...");
                _bannerAd.Hide();
            }
        }
        static public void Init(ZensaroSettings _settings)
        {
            Debug.Log("Initializing Ads ...");

            // Calling Init after SetInterstitialAdsDisplayConditions swaps any custom conditions
            // back to the parameterless defaults, so the order of these calls matters.
            _interstitialAdDisplayConditions = new InterstitialAdDisplayConditions();
            Debug.Log("Interstitial ads display conditions set to : " + _interstitialAdDisplayConditions);

            Debug.Log("Initializing Mopub and ad networks ...");

            MoPubWrapper.InitializeMoPubManager();
        }
        /// <summary>
        /// Both checks are needed: the object is null when no unit is set or the user is premium,
        /// and a non-null ad may still be loading.
        /// </summary>
        static internal bool IsInterstitialAvailable()
        {
            return _interstitialAd != null && _interstitialAd.IsLoaded;
        }
        static public bool IsRewardedVideoAvailable()
        {
            return _rewardedVideoAd != null && _rewardedVideoAd.IsLoaded();
        }
        static public void OnGamePlayed()
        {
            _interstitialAdDisplayConditions.GamePlayed();
        }
        /// <summary>
        /// Any type other than Banner or Interstitial falls through to the rewarded video branch.
        /// </summary>
        static public void SetAdUnit(AdUnitType adUnitType, string adUnit)
        {

            Debug.Log("SetAdUnit : " + adUnitType + "; adUnit : " + adUnit);

            if (adUnitType == AdUnitType.Banner)
            {
                UpdateBannerAdUnit(adUnit);
            }
            else if (adUnitType == AdUnitType.Interstitial)
            {
                UpdateInterstitialAdUnit(adUnit);
            }
            else
            {
                UpdateRewardedVideoAdUnit(adUnit);
            }
        }
        static public void SetInterstitialAdsDisplayConditions(int delayInSecondsBeforeFirstInterstitialAd,
                int delayInSecondsBetweenInterstitialAds,
                int maxGamesBetweenInterstitialAds)
        {
            Debug.Log("Setting interstitial ad display conditions to : " + delayInSecondsBeforeFirstInterstitialAd + "s before the first interstitial, " + delayInSecondsBetweenInterstitialAds + "s OR " + maxGamesBetweenInterstitialAds + " max games between two interstitial ads.");
            _interstitialAdDisplayConditions = new InterstitialAdDisplayConditions(delayInSecondsBeforeFirstInterstitialAd,
                    delayInSecondsBetweenInterstitialAds,
                    maxGamesBetweenInterstitialAds);

        }
        /// <summary>
        /// The callback is subscribed to OnAdShown before Show, so the event, which carries a
        /// string and a float, can reach it.
        /// </summary>
        static public void ShowBanner(Action<String, float> onBannerDisplayed)
        {
            if (_bannerAd != null)
            {
                Debug.Log("Showing banner ...");
                _bannerAd.OnAdShown += onBannerDisplayed;
                _bannerAd.Show();
            }
        }
        /// <summary>
        /// When the ad is shown, onComplete is attached to its OnComplete event; in every other
        /// case (no ad, not loaded, conditions unmet) control reaches the end and onComplete runs
        /// at once, so callers continue either way.
        /// </summary>
        static public void ShowInterstitial(Action onComplete)
        {
            if (_interstitialAd == null)
            {
                Debug.Log("No registered interstitial ad unit.");
            }
            else if (!_interstitialAd.IsLoaded)
            {
                Debug.Log("Interstitial ad is not loaded yet.");
            }
            else
            {
                if (!_interstitialAdDisplayConditions.AreConditionsMet())
                {
                    Debug.Log("Interstitial ad display conditions not met.");
                }
                else
                {
                    Debug.Log("Displaying an interstitial ad ...");
                    // Subscribing InterstitialDisplayed lets the conditions object record the
                    // display when the ad completes.
                    _interstitialAd.OnComplete += _interstitialAdDisplayConditions.InterstitialDisplayed;
                    if (onComplete != null)
                    {
                        _interstitialAd.OnComplete += onComplete;
                    }
                    ZensaroAnalytics.OnFsShown();

                    _interstitialAd.Show();

                    // Returning here skips the immediate fallback call below, leaving onComplete
                    // to the ad's event.
                    return;
                }
            }
            if (onComplete != null)
            {
                Debug.Log("No Displaying an interstitial ad ... onComplete");
                onComplete();
            }
        }
        /// <summary>
        /// Follows ShowInterstitial without display conditions; when nothing is shown, onComplete
        /// receives false at once.
        /// </summary>
        static public void ShowRewardedVideo(Action<bool> onComplete)
        {
            if (_rewardedVideoAd == null)
            {
                Debug.Log("No registered rewarded video ad unit.");
            }
            else if (!_rewardedVideoAd.IsLoaded())
            {
                Debug.Log("Rewarded video ad is not loaded yet.");
            }
            else
            {
                Debug.Log("Displaying a rewarded video ad ...");
                if (onComplete != null)
                {
                    _rewardedVideoAd.OnComplete += onComplete;
                }
                ZensaroAnalytics.OnRvShown();

                _rewardedVideoAd.Show();
                return;
            }
            if (onComplete != null)
            {
                onComplete(false);
            }
        }
        static private void UpdateBannerAdUnit(string adUnit)
        {
            if (_bannerAd != null)
            {
                // Destroying before rebuilding means a null or empty unit simply removes the
                // banner, which EnablePremium relies on.
                _bannerAd.Destroy();
                _bannerAd = null;
            }
            Debug.Log("UpdateBannerAdUnit");
            if (String.IsNullOrEmpty(adUnit))
            {
                Debug.Log("Banner ad unit is empty, no banners will be fetched or displayed.");
                return;
            }
            _bannerAd = new BannerAd(adUnit);
        }

        static private void UpdateInterstitialAdUnit(string adUnit)
        {

            if (_interstitialAd != null)
            {
                _interstitialAd.Destroy();
                _interstitialAd = null;
            }
            Debug.Log("UpdateInterstitialAdUnit");

            if (String.IsNullOrEmpty(adUnit))
            {
                Debug.Log("Interstitial ad unit is empty, no interstitial ad will be fetched or displayed.");
                return;
            }

            // A premium user keeps a null interstitial even with a valid unit, so
            // IsInterstitialAvailable reports false.
            if (!ZensaroPremium.IsPremium())
            {
                _interstitialAd = new InterstitialAd(adUnit);
            }

        }
        static private void UpdateRewardedVideoAdUnit(string adUnit)
        {

            if (_rewardedVideoAd != null)
            {
                _rewardedVideoAd.Destroy();
                _rewardedVideoAd = null;
            }
            Debug.Log("UpdateRewardedVideoAdUnit");
            if (String.IsNullOrEmpty(adUnit))
            {
                Debug.Log("Rewarded video ad unit is empty, no rewarded video ad will be fetched or displayed.");
                return;
            }
            // Rewarded video is created whatever the premium status.
            _rewardedVideoAd = new RewardedVideoAd(adUnit);
        }


		/// <summary>
		/// Fetches only ads whose objects exist now, so SetAdUnit must run before this event for
		/// them to be fetched here.
		/// </summary>
		public static void OnSdkInitializedEvent (string adUnitId)
		{
			Debug.Log ("OnSdkInitializedEvent");
			
			ZensaroSauce.ShowBanner (MyBannerDisplayedCallback);
			if (AutoFetch)
			{
				if (_rewardedVideoAd != null)
				{
					_rewardedVideoAd.Fetch ();
				}
				if (_interstitialAd != null)
				{
					_interstitialAd.Fetch ();
				}
			}

			                
		}

        static void MyBannerDisplayedCallback(String adUnitId, float height) {
        }

    }
}
