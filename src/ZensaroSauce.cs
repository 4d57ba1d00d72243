using System;
using GameAnalyticsSDK;
using UnityEngine;
using VelviTix;

/// <summary>
/// The game's entry to the VelviTix SDK: remote values, progression events and the banner.
/// </summary>
public static class ZensaroSauce
{
	public static string GetCommandCenterValueAsString(string key, string defaultValue)
	{
		return GameAnalytics.GetCommandCenterValueAsString(key, defaultValue);
	}

	public static void OnGameStarted()
	{
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");
	}

	/// <summary>
	/// The score sent is the game's length in whole seconds; every finished game counts toward the
	/// interstitial conditions.
	/// </summary>
	public static void SendGameFinishedInfo(bool passed, float startTime)
	{
		GAProgressionStatus _status = passed ? GAProgressionStatus.Complete : GAProgressionStatus.Fail;
		GameAnalytics.NewProgressionEvent(_status, "game", Mathf.RoundToInt(Time.realtimeSinceStartup - startTime));
		ZensaroAds.OnGamePlayed();
	}

	public static void ShowBanner(Action<string, float> onBannerDisplayed)
	{
		ZensaroAds.ShowBanner(onBannerDisplayed);
	}
}
