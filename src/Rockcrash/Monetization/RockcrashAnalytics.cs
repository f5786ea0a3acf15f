/*
 * Turns level lifecycle moments into named analytics events sent through the shared bridge. Every
 * event carries the level's world and level names as key/value pairs. Some events then add an
 * attempt count, the remaining time or a reason, and a reason is sent as its enum name, such as
 * "HitByRock".
 */
namespace PelroNia.Rockcrash.Monetization
{
	using static Common.Integration.UnityInterop;
	using Views.Gameplay;

	public static class RockcrashAnalytics
	{
		public enum LevelRestartReason
		{
			Retry,
			Replay
		}

		public enum LevelFailedReason
		{
			Timeout,
			HitByEnemy,
			HitByRock
		}

		public static void LevelStarted(LevelData level)
		{
			Bridge.GenerateAnalyticsEvent("LevelStarted",
				("WorldName", level.WorldName),
				("LevelName", level.LevelName));
		}

		public static void LevelFinished(LevelData level, int attempt, float timeRemaining)
		{
			// Finishing is the only event that reports remaining time alongside the attempt count.
			Bridge.GenerateAnalyticsEvent("LevelFinished",
				("WorldName", level.WorldName),
				("LevelName", level.LevelName),
				("Attempt", attempt),
				("TimeRemaining", timeRemaining));
		}

		public static void LevelRestarted(LevelData level, int attempt, LevelRestartReason reason)
		{
			Bridge.GenerateAnalyticsEvent("LevelRestarted",
				("WorldName", level.WorldName),
				("LevelName", level.LevelName),
				("Attempt", attempt),
				("Reason", reason.ToString()));
		}

		public static void LevelFailed(LevelData level, LevelFailedReason reason)
		{
			Bridge.GenerateAnalyticsEvent("LevelFailed",
				("WorldName", level.WorldName),
				("LevelName", level.LevelName),
				("Reason", reason.ToString()));
		}

		public static void LevelAbandonded(LevelData level, int attempt)
		{
			Bridge.GenerateAnalyticsEvent("LevelAbandonded",
				("WorldName", level.WorldName),
				("LevelName", level.LevelName),
				("Attempt", attempt));
		}
	}
}
