// Stand-in for the MoPub ads SDK's MoPubAndroid calls: keeps each ad unit's loaded state; a request loads at once, a show plays through at once.
using System.Collections.Generic;
using UnityEngine;

public static class MoPubAndroid
{
    private static HashSet<string> _loaded = new HashSet<string>();

    public static void InitializeSdk(string adUnitId)
    {
        Debug.Log("MoPub: SDK initialized");
        MoPubManager.OnSdkInitializedEvent?.Invoke(adUnitId);
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) { }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) { }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }

    public static void CreateBanner(string adUnitId)
    {
        ShowBanner(adUnitId, true);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        Debug.Log("MoPub: banner " + adUnitId + (shouldShow ? " shown" : " hidden"));
        if (shouldShow)
        {
            // Unlike MoPub, where OnAdLoadedEvent fires once a banner has loaded, this stub fires
            // it with a fixed height of 50 on every show, so each BannerAd.Show reaches OnAdShown.
            MoPubManager.OnAdLoadedEvent?.Invoke(adUnitId, 50f);
        }
    }

    public static void DestroyBanner(string adUnitId)
    {
        Debug.Log("MoPub: banner " + adUnitId + " destroyed");
    }

    public static void RequestInterstitialAd(string adUnitId)
    {
        _loaded.Add(adUnitId);
        MoPubManager.OnInterstitialLoadedEvent?.Invoke(adUnitId);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        if (_loaded.Remove(adUnitId))
        {
            Debug.Log("MoPub: interstitial " + adUnitId + " played");
            MoPubManager.OnInterstitialShownEvent?.Invoke(adUnitId);
            MoPubManager.OnInterstitialDismissedEvent?.Invoke(adUnitId);
        }
    }

    public static void DestroyInterstitialAd(string adUnitId)
    {
        _loaded.Remove(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        _loaded.Add(adUnitId);
        MoPubManager.OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return _loaded.Contains(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!_loaded.Remove(adUnitId))
        {
            MoPubManager.OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, "no ad loaded");
            return;
        }
        Debug.Log("MoPub: rewarded video " + adUnitId + " played");
        MoPubManager.OnRewardedVideoShownEvent?.Invoke(adUnitId);
        MoPubManager.OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "reward", 1f);
        MoPubManager.OnRewardedVideoClosedEvent?.Invoke(adUnitId);
    }
}
