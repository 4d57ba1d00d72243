/*
 * Wraps one banner ad unit: it subscribes to the static loaded event and forwards events for its
 * own unit to OnAdShown. The first Show creates the banner and later calls show it again. Destroy
 * unsubscribes and clears the callback; if the object is dropped without Destroy, the static event
 * keeps its handler attached.
 */
using System;
using UnityEngine;

namespace VelviTix
{
    public class BannerAd
    {
        private string _adUnit;
        private bool _created = false;
        public Action<string, float> OnAdShown;

        public BannerAd(string adUnit)
        {
            _adUnit = adUnit;
            Debug.Log("Creating a banner for ad unit " + adUnit);
            MoPubWrapper.loadBannerPluginsForAdUnits(adUnit);
            MoPubManager.OnAdLoadedEvent += OnMoPubLoadedEvent;
        }

        public void Destroy()
        {
            Debug.Log("Destroying banner for ad unit " + _adUnit);
            MoPubManager.OnAdLoadedEvent -= OnMoPubLoadedEvent;
            MoPubAndroid.DestroyBanner(_adUnit);
            OnAdShown = null;
        }

        public void Hide()
        {
            MoPubAndroid.ShowBanner(_adUnit, false);
        }

        private void OnMoPubLoadedEvent(string adUnit, float height)
        {
            // Events for other ad units, or events arriving with no callback set, are ignored.
            if (adUnit == _adUnit && OnAdShown != null)
            {
                OnAdShown(adUnit, height);
            }
        }

        public void Show()
        {
            if (_created)
            {
                MoPubAndroid.ShowBanner(_adUnit, true);
            }
            else
            {
                _created = true;
                MoPubAndroid.CreateBanner(_adUnit);
            }
        }
    }
}
