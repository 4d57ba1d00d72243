using UnityEngine;

namespace VelviTix
{
    /// <summary>
    /// The SDK settings asset, loaded from Resources/ZensaroSettings at start-up.
    /// </summary>
    public class ZensaroSettings : ScriptableObject
    {
        public string bannerAdUnit;
        public string interstitialAdUnit;
        public string rewardedVideoAdUnit;
        public int delayBeforeFirstInterstitial;
        public int delayBetweenInterstitials;
        public int maxGamesBetweenInterstitials;
        [SerializeField]
        internal ProductDescriptor[] products;
    }
}
