/*
 * Wraps one rewarded video ad unit over the MoPub plugin. The constructor subscribes to the
 * plugin's static rewarded-video events, and each handler ignores events for other ad units.
 * Callers fetch, check IsLoaded, then Show, and learn the outcome through OnComplete: true on a
 * reward, false on close or play failure. With AutoFetch the ad reloads itself after completion,
 * expiry or a failed load. Destroy detaches the handlers; until then the static events keep the
 * object reachable and its handlers running.
 */
using UnityEngine;
using System;
namespace VelviTix
{
   public class RewardedVideoAd{
    /// <summary>
    /// Static, so the plugin load runs once per process, and only for the first ad unit
    /// constructed.
    /// </summary>
    private static bool _Initialized = false;
    private string _adUnit;

    protected bool _loaded = false;
    public Action<bool> OnComplete;
    public Action OnAdFailed;
    public Action OnAdLoaded;

    public RewardedVideoAd(string adUnit){
        _adUnit = adUnit;
        RegisterEvents();
        Debug.Log ("Creating an rewarded video for ad unit " + adUnit);
        if(!_Initialized){
            Debug.Log("Initializing global rewarded videos settings ...");
            MoPubWrapper.loadRewardedVideoPluginsForAdUnits(_adUnit);
            _Initialized = true;
        }
    }
    /// <summary>
    /// OnComplete fires at most once per show and is then cleared, so if the reward event arrives
    /// first, the later close finds no callback. Without AutoFetch, _loaded is reset so that
    /// IsLoaded's fallback does not report an ad that was already used.
    /// </summary>
    private void Complete(bool complete)
    {
        if (ZensaroAds.AutoFetch)
        {
            Fetch();
        }
        else
        {
            _loaded = false;
        }
        if (OnComplete != null)
        {
            OnComplete(complete);
        }
        OnComplete = null;
    }
    public void Destroy()
    {
        Debug.Log("Destroying rewarded video for ad unit " + _adUnit);
        UnregisterEvents();
        OnComplete = null;
        OnAdLoaded = null;
        OnAdFailed = null;
    }
    public void Fetch()
    {
        Debug.Log("Fetching rewarded video for ad unit " + _adUnit);
        
        _loaded = false;
        MoPubAndroid.RequestRewardedVideo(_adUnit);

    }
    /// <summary>
    /// Asks the plugin first; if that call throws, it falls back to _loaded as kept by the fetch,
    /// load and show paths.
    /// </summary>
    public bool IsLoaded()
    {
        try
        {
           return  MoPubAndroid.HasRewardedVideo(_adUnit);
         }catch(Exception)
         {
          return _loaded;
         }
    }
    private void OnMoPubClickedEvent(string adUnit)
    {
        if (adUnit == _adUnit)
        {
            Debug.Log("Clicked on rewarded video ad for ad unit " + _adUnit);
            ZensaroAnalytics.AdsClickEvent();
        }
    }
    private void OnMoPubClosedEvent(string adUnit)
    {
        if (adUnit == _adUnit)
        {
            Debug.Log("Rewarded video closed for ad unit " + _adUnit);
            Complete(false);
        }
    }
    private void OnMoPubExpiredEvent(string adUnit)
    {
        if (adUnit == _adUnit)
        {
            Debug.Log("Rewarded video expired for ad unit " + _adUnit);
            if (ZensaroAds.AutoFetch)
            {
                Fetch();
            }
        }
    }
    private void OnMoPubFailedEvent(string adUnitId, string errorMsg)
    {
        if (adUnitId == _adUnit)
        {
            Debug.Log("Rewarded video ad for ad unit " + _adUnit + " failed to load.");
            if (ZensaroAds.AutoFetch)
            {
                // With no network the retry is delayed by one second through InvokeAfter;
                // otherwise the ad is fetched again at once.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("Network is not available, waiting 1 second before fetching another rewarded video ...");
                    ZensaroSauceBehaviour.InvokeAfter(Fetch, 1.0f);
                }
                else
                {
                    Fetch();
                }
            }
            // Unlike OnComplete, OnAdFailed is never cleared here, so it fires on every failed
            // load until Destroy.
            if (OnAdFailed != null)
            {
                OnAdFailed();
            }
        }
    }
    private void OnMoPubFailedToPlayEvent(string adUnit, string error)
    {
        if (adUnit == _adUnit)
        {
            Debug.Log("Rewarded video failed to play for ad unit " + _adUnit+ "-----error:"+error);
            Complete(false);
        }
    }
    private void OnMoPubLeavingApplicationEvent(string adUnit)
    {
        if (adUnit == _adUnit)
        {
            Debug.Log("Leaving application for rewarded video (ad unit : " + _adUnit + ")");
        }
    }
    private void OnMoPubLoadedEvent(string adUnit)
    {
        if (adUnit == _adUnit)
        {
            Debug.Log("Rewarded video ad loaded for ad unit " + _adUnit);
            _loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded();
            }
        }
    }
    private void OnMoPubReceivedRewardEvent(string adUnitId,string label,float amount){
        if (adUnitId == _adUnit)
        {
            Debug.Log("Rewarded video ad complete for ad unit " + _adUnit+" currency:"+ label+" amount:"+amount);
            Complete(true);
        }
    }
    private void OnMoPubShownEvent(string adUnit)
    {
        if (adUnit == _adUnit)
        {
            Debug.Log("Displayed rewarded video for ad unit " + _adUnit);
        }
    }
    /// <summary>
    /// Each += here needs a matching -= in UnregisterEvents, or Destroy leaves that handler
    /// attached.
    /// </summary>
    private void RegisterEvents()
    {
        MoPubManager.OnRewardedVideoLoadedEvent += OnMoPubLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnMoPubFailedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnMoPubFailedToPlayEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnMoPubExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnMoPubShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnMoPubClickedEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnMoPubClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnMoPubLeavingApplicationEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent +=OnMoPubReceivedRewardEvent;
    }
    public void Show()
    {
        Debug.Log("Displaying rewarded video for ad unit " + _adUnit);
        
        MoPubAndroid.ShowRewardedVideo(_adUnit);
        // Cleared so that the fallback in IsLoaded reports no ad until a new load event sets it
        // again.
        _loaded = false;
    }
    private void UnregisterEvents()
    {
        MoPubManager.OnRewardedVideoLoadedEvent -= OnMoPubLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnMoPubFailedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnMoPubFailedToPlayEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnMoPubExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnMoPubShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnMoPubClickedEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnMoPubClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnMoPubLeavingApplicationEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -=OnMoPubReceivedRewardEvent;
    }
}
}
