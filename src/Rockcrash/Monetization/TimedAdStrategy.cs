namespace PelroNia.Rockcrash.Monetization
{
	using UnityEngine;
	using System.Linq;
	using Data;

	public class TimedAdStrategy : IAdStrategy
	{
		/// <summary>
		/// The gap between adverts is in seconds. The first advert is no earlier than 120s after
		/// the first query, not after the app starts.
		/// </summary>
		float timeBetweenAds = 120;
		float nextAdTime = 0;

		bool completedEnoughLevels = false;
		bool init = false;

		public bool ShouldDisplayAdvertNow()
		{
			if (!init)
			{
				nextAdTime = Time.time + timeBetweenAds;
				init = true;
			}

			// don't show ads until the player has completed enough levels.
			if (!HasCompletedEnoughLevels())
				return false;

			if (Time.time < nextAdTime)
				return false;

			nextAdTime = Time.time + timeBetweenAds;
			return true;
		}

		/// <summary>
		/// The result is cached once true, so ads stay enabled for the rest of the run even if
		/// progress changes. It needs at least 6 completed levels.
		/// </summary>
		private bool HasCompletedEnoughLevels()
		{
			// don't show until the player has completed more than 5.
			if (completedEnoughLevels)
				return true;

			var completedLevels = GameData.Persistent.Worlds.SelectMany(w => w.Levels).Where(l => l.Complete).Count();
			completedEnoughLevels = completedLevels > 5;

			return completedEnoughLevels;
		}
	}
}
