/*
 * Loads achievement definitions from a CSV resource, turns each into a check over saved game
 * progress, and reports passing checks to the platform's social service. The static constructor
 * builds both lists once, keeping only checks not already met, and starts authentication if
 * needed. CheckAchievements reports each met check and then drops it from the pending list. While
 * unauthenticated it does nothing, and the checks stay pending.
 */
using System;
using System.Text;
using PelroNia.Common;
using PelroNia.Common.Integration;
using PelroNia.Rockcrash.Data;
using PelroNia.Common.Util;
using UnityEngine;

namespace PelroNia.Rockcrash.Proto.Social
{
	using System.Linq;
	using System.Collections.Generic;

	public static class AchievementManager
	{
		private const string AchievementDataFilename = "achievements";

		private static readonly List<AchievementData> achievementData;
		private static readonly List<IAchievementCheck> achievementChecks;



		/// <summary>
		/// Order matters: the checks are built by reading achievementData, so it must be filled
		/// first. The authentication callback ignores its result; until authentication succeeds,
		/// CheckAchievements returns early.
		/// </summary>
		static AchievementManager()
		{
			achievementData = new List<AchievementData>(LoadAchievementData());
			achievementChecks = new List<IAchievementCheck>(CreatePendingAchievementChecks());

			if (!UnityInterop.Social.Authenticated)
			{
				UnityInterop.Social.Authenticate(b => { });
			}
		}

		public static void CheckAchievements()
		{
			// we're not authenticated - return.
			if (!UnityInterop.Social.Authenticated) return;

			// we only care about checks that have been met
			var pendingChecks = achievementChecks.Where(ac => ac.Met).ToList();

			// Iterates a ToList copy, because removing from achievementChecks while enumerating it
			// directly would throw.
			foreach (var pc in pendingChecks)
			{
				ReportAchievement(pc.Id);
				achievementChecks.Remove(pc);
			}
		}
		
		private static void ReportAchievement(int id)
		{
			if (!UnityInterop.Social.Authenticated) return;

			// First throws if no definition has this id, but every check's id comes from the same
			// definitions, so a match exists.
			var achievement = achievementData.First(a => a.Id == id);
			var social = UnityInterop.Social;

			var socialId = social.Platform == UnityInterop.Platform.Android 
				? achievement.AndroidId 
				: achievement.AppleId;

			// Always reports progress 100; partial progress is never sent.
			social.ReportAchievement(socialId, 100);
		}


		#region data loading

		/// <summary>
		/// Load the CSV file with achievement definitions, skipping the header line. 
		/// </summary>
		private static IEnumerable<AchievementData> LoadAchievementData()
		{
			var asset = ResourceFactory.Load<TextAsset>(AchievementDataFilename);
			var allText = Encoding.UTF8.GetString(asset.bytes);

			// Splitting on '\n' alone leaves a trailing '\r' with Windows line endings, which the
			// Trim on each field removes.
			var lines = allText.Split('\n');
			
			foreach (var line in lines.Skip(1))
			{
				var parts = line.Split(',');
				// Rows without exactly nine comma-separated fields are skipped, such as a blank
				// trailing line or a row whose text contains a comma. Columns 5 and 6 are not
				// mapped.
				if (parts.Length != 9) continue;


				// int.Parse throws on a non-numeric id; because this runs inside the static
				// constructor, such a row stops the type from initialising.
				yield return new AchievementData
				{
					Id = int.Parse(parts[0].Trim()),
					Title = parts[1].Trim(),
					Description = parts[2].Trim(),
					CheckType = parts[3].Trim().ToEnum<CheckType>(),
					CheckData = parts[4].Trim(),
					AppleId = parts[7].Trim(),
					AndroidId = parts[8].Trim(),
				};
			}
		}

		/// <summary>
		/// Iterate over the achievement definitions, creating an IAchivementCheck for each of the definitions
		/// </summary>
		private static IEnumerable<IAchievementCheck> CreatePendingAchievementChecks()
		{
			foreach (var ad in achievementData)
			{
				// The factories parse CheckData here, once, so a bad number fails at load rather
				// than on each evaluation.
				var check = GetCheck(ad.Id, ad.CheckType, ad.CheckData);

				// don't add checks that have already been met!
				if (!check.Met)
					yield return check;
			}
		}

		private static IAchievementCheck GetCheck(int id, CheckType checkType, string checkData )
		{
			// Each listed CheckType gets its own factory; any other value throws, which also
			// aborts loading.
			switch (checkType)
			{
				case CheckType.GemsCollected:
					return GetGemsCollectedCheck(id, checkData);

				case CheckType.BouldersPushed:
					return GetBouldersPushedCheck(id, checkData);

				case CheckType.MonstersKilled:
					return GetMonstersKilledCheck(id, checkData);

				case CheckType.StarsCollected:
					return GetStarsCollectedCheck(id, checkData);

				case CheckType.CollectThreeStars:
					return CollectThreeStarsCheck(id);

				case CheckType.CollectAllThreeStars:
					return CollectAllThreeStars(id);

				case CheckType.CompleteAnyWorld:
					return CompleteAnyWorldCheck(id);

				case CheckType.CompleteAllWorlds:
					return CompleteAllWorldsCheck(id);

				case CheckType.TotalMinutesPlayed:
					return TotalMinutesPlayedCheck(id, checkData);

				case CheckType.DeathlessLevels:
					return TotalDeathlessLevelsCheck(id, checkData);

				case CheckType.MaxTimeRemaining:
					return MaxTimeRemainingCheck(id, checkData);

				case CheckType.CollectKeys:
					return CollectKeysCheck(id, checkData);

				case CheckType.CollectibleCount:
					return CollectibleCountCheck(id, checkData);

				case CheckType.HasShared:
					return HasSharedCheck(id);

				default:
					throw new ArgumentException($"Unknown check type: {checkType}");
			}
		}

		private static IAchievementCheck GetGemsCollectedCheck(int id, string checkData)
		{
			// The threshold is captured by the lambda; with a parameter of 500 the check passes
			// once GemsCollected reaches 500.
			var gemsRequired = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				return progress.GemsCollected >= gemsRequired;
			});
		}

		private static IAchievementCheck GetBouldersPushedCheck(int id, string checkData)
		{
			var bouldersPushed = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				return progress.BouldersPushed >= bouldersPushed;
			});
		}

		private static IAchievementCheck GetMonstersKilledCheck(int id, string checkData)
		{
			var monstersKilled = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				return progress.MonstersKilled >= monstersKilled;
			});
		}

		private static IAchievementCheck GetStarsCollectedCheck(int id, string checkData)
		{
			var starsCollected = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				return progress.StarsCollected >= starsCollected;
			});
		}

		private static IAchievementCheck CollectThreeStarsCheck(int id)
		{
			// Passes when any single level in any world has TierPoints of 3.
			return new DelegateAchievementCheck(id, () =>
				GameData.Persistent.Worlds
					.SelectMany(w => w.Levels)
					.Any(l => l.TierPoints == 3));
		}

		private static IAchievementCheck CollectAllThreeStars(int id)
		{
			return new DelegateAchievementCheck(id, () =>
			{
				foreach (var w in GameData.Persistent.Worlds)
				{
					// Passes once one world has every level at 3 TierPoints; a world with no
					// levels passes, since All is true on an empty sequence.
					if (w.Levels.All(l => l.TierPoints == 3))
						return true;
				}
				return false;
			});
		}

		private static IAchievementCheck CompleteAllWorldsCheck(int id)
		{
			return new DelegateAchievementCheck(id, () => GameData.Persistent.Worlds.SelectMany(w => w.Levels).All(l => l.Complete));
		}

		private static IAchievementCheck CompleteAnyWorldCheck(int id)
		{
			return new DelegateAchievementCheck(id, () =>
			{
				foreach (var w in GameData.Persistent.Worlds)
				{
					if (w.Levels.All(l => l.Complete))
						return true;
				}
				return false;
			});
		}

		private static IAchievementCheck TotalMinutesPlayedCheck(int id, string checkData)
		{
			var totalMinutes = int.Parse(checkData);
			// Compares Time.time, seconds since the app started, with minutes times 60; for a
			// parameter of 30 it passes at 1800 s.
			return new DelegateAchievementCheck(id, () => Time.time >= totalMinutes * 60);
		}

		private static IAchievementCheck TotalDeathlessLevelsCheck(int id, string checkData)
		{
			var totalLevels = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				return progress.DeathlessLevels.Count >= totalLevels;
			});
		}

		private static IAchievementCheck MaxTimeRemainingCheck(int id, string checkData)
		{
			var maxTimeRemaining = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				// Unlike the other thresholds, this passes at or below the value: with a parameter
				// of 5, a LastTimeRemaining of 4 or 5 meets it.
				return progress.LastTimeRemaining <= maxTimeRemaining;
			});
		}

		private static IAchievementCheck CollectKeysCheck(int id, string checkData)
		{
			var keyColorsRequired = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				return progress.ColorsOfCollectedKeys.Count >= keyColorsRequired;
			});
		}

		private static IAchievementCheck HasSharedCheck(int id)
		{
			return new DelegateAchievementCheck(id, () => GameData.Persistent.Progress.HasShared);
		}

		private static IAchievementCheck CollectibleCountCheck(int id, string checkData)
		{
			int collectiblesRequired = int.Parse(checkData);
			return new DelegateAchievementCheck(id, () =>
			{
				var progress = GameData.Persistent.Progress;
				return progress.CollectableItemsCollected.Count >= collectiblesRequired;
			});
		}

		#endregion
	}
}
