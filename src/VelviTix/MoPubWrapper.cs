/*
 * Static bridge that wraps one ad unit id in a one-element array for each MoPubAndroid plugin
 * loader, and touches the manager instance.
 */
namespace VelviTix
{
	public class MoPubWrapper
	{
		public MoPubWrapper ()
		{
		}

		public static void InitializeMoPubManager()
		{ 	
			// The discard keeps only the side effect of reading MoPubManager.Instance.
			_ = MoPubManager.Instance;
		}

		public static void loadBannerPluginsForAdUnits(string adUnit)
		{
			string[] adUnitIds = new string[] {adUnit};
			MoPubAndroid.LoadBannerPluginsForAdUnits(adUnitIds);
		}

		public static void loadInterstitialPluginsForAdUnits(string adUnit)
		{
			string[] adUnitIds = new string[] {adUnit};
			MoPubAndroid.LoadInterstitialPluginsForAdUnits(adUnitIds);
		}

		public static void loadRewardedVideoPluginsForAdUnits(string adUnit)
		{
			string[] adUnitIds = new string[] {adUnit};
			MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(adUnitIds);
		}
	}
}
