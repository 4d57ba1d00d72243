/*
 * Tracks whether one interstitial unit has an ad ready, and loads again after a dismissal, an
 * expiry or a failure when ZensaroAds.AutoFetch is on. Fetch clears the flag and sends a request,
 * and the loaded event sets the flag. Show clears the flag again and asks the SDK to play. The
 * dismissed event then runs OnComplete, and clicks are reported to ZensaroAnalytics.
 */
using System;
using UnityEngine;

namespace VelviTix
{
    /// <summary>
    /// Wraps one MoPub interstitial ad unit, like RewardedVideoAd: the static MoPubManager events are
    /// filtered by ad unit, and Destroy unsubscribes.
    /// </summary>
    public class InterstitialAd
    {
        private string _adUnit;
        /// <summary>
        /// Set only by a loaded event for this unit, and reported by IsLoaded.
        /// </summary>
        private bool _loaded = false;
        public Action OnComplete;

        public bool IsLoaded
        {
            get { return _loaded; }
        }

        public InterstitialAd(string adUnit)
        {
            _adUnit = adUnit;
            Debug.Log("Creating an interstitial for ad unit " + adUnit);
            MoPubWrapper.loadInterstitialPluginsForAdUnits(adUnit);
            MoPubManager.OnInterstitialLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialFailedEvent += OnMoPubFailedEvent;
            MoPubManager.OnInterstitialShownEvent += OnMoPubShownEvent;
            MoPubManager.OnInterstitialClickedEvent += OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent += OnMoPubDismissedEvent;
            MoPubManager.OnInterstitialExpiredEvent += OnMoPubExpiredEvent;
        }

        public void Destroy()
        {
            Debug.Log("Destroying interstitial for ad unit " + _adUnit);
            MoPubManager.OnInterstitialLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.OnInterstitialFailedEvent -= OnMoPubFailedEvent;
            MoPubManager.OnInterstitialShownEvent -= OnMoPubShownEvent;
            MoPubManager.OnInterstitialClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.OnInterstitialDismissedEvent -= OnMoPubDismissedEvent;
            MoPubManager.OnInterstitialExpiredEvent -= OnMoPubExpiredEvent;
            MoPubAndroid.DestroyInterstitialAd(_adUnit);
            OnComplete = null;
        }

        public void Fetch()
        {
            Debug.Log("Fetching interstitial for ad unit " + _adUnit);
            // The flag is cleared before the request, so IsLoaded stays false until the loaded
            // event arrives. If that event fires inside the request call, the flag is already true
            // when Fetch returns.
            _loaded = false;
            MoPubAndroid.RequestInterstitialAd(_adUnit);
        }

        private void OnMoPubClickedEvent(string adUnit)
        {
            if (adUnit == _adUnit)
            {
                ZensaroAnalytics.AdsClickEvent();
            }
        }

        /// <summary>
        /// OnComplete is one-shot: it is cleared before it runs, so it can set up the next display.
        /// </summary>
        private void OnMoPubDismissedEvent(string adUnit)
        {
            if (adUnit == _adUnit)
            {
                Debug.Log("Interstitial dismissed for ad unit " + _adUnit);
                if (ZensaroAds.AutoFetch)
                {
                    // The refetch runs before OnComplete, so a callback that checks IsLoaded sees
                    // the state after the new request.
                    Fetch();
                }
                Action _onComplete = OnComplete;
                OnComplete = null;
                if (_onComplete != null)
                {
                    _onComplete();
                }
            }
        }

        private void OnMoPubExpiredEvent(string adUnit)
        {
            // An expiry leaves _loaded as it was; only the refetch clears it and loads again.
            if (adUnit == _adUnit && ZensaroAds.AutoFetch)
            {
                Fetch();
            }
        }

        private void OnMoPubFailedEvent(string adUnit, string errorMsg)
        {
            if (adUnit == _adUnit)
            {
                Debug.Log("Interstitial for ad unit " + _adUnit + " failed to load: " + errorMsg);
                // The refetch goes through ZensaroSauceBehaviour's coroutine, so that object must
                // have woken. Even online, with a delay of 0, the refetch runs later rather than
                // inside this handler.
                if (ZensaroAds.AutoFetch)
                {
                    // Offline, the refetch waits 1 second.
                    ZensaroSauceBehaviour.InvokeAfter(Fetch, Application.internetReachability == NetworkReachability.NotReachable ? 1f : 0f);
                }
            }
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            if (adUnit == _adUnit)
            {
                Debug.Log("Interstitial loaded for ad unit " + _adUnit);
                _loaded = true;
            }
        }

        private void OnMoPubShownEvent(string adUnit)
        {
            if (adUnit == _adUnit)
            {
                Debug.Log("Displayed interstitial for ad unit " + _adUnit);
            }
        }

        /// <summary>
        /// The flag is cleared before showing, so a refetch on dismiss can set it again.
        /// </summary>
        public void Show()
        {
            Debug.Log("Displaying interstitial for ad unit " + _adUnit);
            _loaded = false;
            // Calling Show with no loaded ad still clears the flag; whether anything then plays is
            // up to the SDK.
            MoPubAndroid.ShowInterstitialAd(_adUnit);
        }
    }
}
