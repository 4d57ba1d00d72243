/*
 * Turns SDK events into GameAnalytics events: purchases become business events, and ad displays
 * and clicks become design events.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine.Purchasing;

namespace VelviTix
{
    internal static class ZensaroAnalytics
    {
        public static void TrackPurchase(Product product, float priceInUSD)
        {
            // The USD price is sent in rounded cents, so 2.99 gives 299.
            GameAnalytics.NewBusinessEvent("USD", (int)Math.Round(priceInUSD * 100), "iap", product.definition.id, "shop");
        }

        public static void OnFsShown()
        {
            GameAnalytics.NewDesignEvent("ads:interstitial:shown");
        }

        public static void OnRvShown()
        {
            GameAnalytics.NewDesignEvent("ads:rewarded_video:shown");
        }

        public static void AdsClickEvent()
        {
            GameAnalytics.NewDesignEvent("ads:clicked");
        }
    }
}
