// Stand-in for the GameAnalytics SDK: logs the events; Command Center values come from the JSON file named by GA_COMMAND_CENTER.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score = 0)
        {
            Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01 + " " + score);
        }

        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics: design " + eventName);
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Debug.Log("GameAnalytics: business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }

        public static string GetCommandCenterValueAsString(string key, string defaultValue)
        {
            string path = Environment.GetEnvironmentVariable("GA_COMMAND_CENTER");
            // Unlike the SDK, no remote value is fetched: with the variable unset the path is
            // null, File.Exists gives false, and every key returns its default.
            if (!File.Exists(path))
            {
                return defaultValue;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement value;
                if (!doc.RootElement.TryGetProperty(key, out value))
                {
                    return defaultValue;
                }
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            }
        }
    }
}
