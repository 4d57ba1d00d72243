// Stand-in for the MoPub ads SDK's MoPubManager: the scene object and the static events the SDK raises.
using System;
using UnityEngine;

/// <summary>
/// Nothing in this stub ever invokes these events, whereas the MoPub SDK raises them from its
/// native ad callbacks.
/// </summary>
public class MoPubManager : MonoBehaviour
{
    private static MoPubManager _instance;

    public static Action<string> OnSdkInitializedEvent;
    public static Action<string, float> OnAdLoadedEvent;
    public static Action<string> OnInterstitialLoadedEvent, OnInterstitialShownEvent, OnInterstitialClickedEvent, OnInterstitialDismissedEvent, OnInterstitialExpiredEvent;
    public static Action<string, string> OnInterstitialFailedEvent;
    public static Action<string> OnRewardedVideoLoadedEvent, OnRewardedVideoExpiredEvent, OnRewardedVideoShownEvent, OnRewardedVideoClickedEvent, OnRewardedVideoClosedEvent, OnRewardedVideoLeavingApplicationEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent, OnRewardedVideoFailedToPlayEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    public static MoPubManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = new GameObject("MoPubManager").AddComponent<MoPubManager>();
            }
            return _instance;
        }
    }
}
