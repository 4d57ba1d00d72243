/*
 * Ad formats: banner, interstitial and rewarded video, numbered from 0.
 */
namespace VelviTix
{
	public enum AdUnitType
	{
		Banner,
		Interstitial,
		RewardedVideo
	}
}
