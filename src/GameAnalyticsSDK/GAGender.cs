/*
 * Gender values for player data, with Undefined as the zero default.
 */
namespace GameAnalyticsSDK
{
	public enum GAGender
	{
		Undefined,
		male,
		female
	}
}
