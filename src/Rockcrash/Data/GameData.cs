/*
 * Static entry point that loads the configuration resource and the player's persistent JSON,
 * builds the static lookup tables and the store, then reconciles progress with configuration.
 * Every configured world and level gets a progress record, and saved records for levels no longer
 * configured are dropped. Lookup helpers match worlds and levels by name: the First-based ones
 * throw when a name is absent, while GetLevelProgress creates missing records in memory without
 * saving. The nested classes are the JSON shapes of the configuration resource and the save file.
 */
using Newtonsoft.Json;
using PelroNia.Chemystery.Serialization;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Notebook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace PelroNia.Rockcrash.Data
{
    public static class GameData
    {
        public static ConfigurationData Configuration { get; }
        public static PersistentData Persistent { get; }
        public static StaticData Static { get; }
        public static RockcrashStore Store { get; }

        /// <summary>
        /// Runs once, on first access to any GameData member. EnsureDataConsistency must come after
        /// both loads because it walks Configuration.Worlds and edits Persistent.Worlds.
        /// </summary>
        static GameData()
        {
            Configuration = ConfigurationData.Load();
            Persistent = PersistentData.Load();
            Static = new StaticData();
            Store = new RockcrashStore();
            EnsureDataConsistency();
        }

        /// <summary>
        /// Unlike ConfigurationData.GetLevelData, this does not stamp WorldName and LevelName onto
        /// the result. Either method throws from First when the world or level name is unknown.
        /// </summary>
        public static LevelData LoadLevel(string worldName, string levelName)
        {
            ConfigurationData.LevelConfiguration lc = Configuration.Worlds.First(w => w.WorldName == worldName).Levels.First(l => l.LevelName == levelName);
            return Json.LoadJsonResource<LevelData>(lc.LevelDataPath);
        }

        /// <summary>
        /// Throws if the world is missing from either configuration or progress. Because
        /// EnsureDataConsistency adds progress for each configured world at startup, configured
        /// names normally resolve in both.
        /// </summary>
        public static (ConfigurationData.WorldConfiguration, PersistentData.WorldProgress) GetWorldData(string worldName)
        {
            ConfigurationData.WorldConfiguration wc = Configuration.Worlds.First(w => w.WorldName == worldName);
            PersistentData.WorldProgress wp = Persistent.Worlds.First(w => w.WorldName == worldName);
            return (wc, wp);
        }

        /// <summary>
        /// Get-or-create: an unknown world or level name gets a fresh record appended to
        /// Persistent, but nothing is saved here, so the record lasts only if Save is called later.
        /// </summary>
        public static PersistentData.LevelProgress GetLevelProgress(string worldName, string levelName)
        {
            PersistentData.WorldProgress wp = Persistent.Worlds.FirstOrDefault(w => w.WorldName == worldName);
            if (wp == null)
            {
                wp = new PersistentData.WorldProgress() { WorldName = worldName };
                Persistent.Worlds.Add(wp);
            }
            PersistentData.LevelProgress lp = wp.Levels.FirstOrDefault(l => l.LevelName == levelName);
            if (lp == null)
            {
                lp = new PersistentData.LevelProgress() { LevelName = levelName };
                wp.Levels.Add(lp);
            }
            return lp;
        }

        /// <summary>
        /// Lazy: each configured world is paired with its progress only as the caller enumerates,
        /// in configuration order.
        /// </summary>
        public static IEnumerable<(ConfigurationData.WorldConfiguration configuration, PersistentData.WorldProgress progress)> GetAllWorldData()
        {
            foreach (string worldName in Configuration.Worlds.Select(w => w.WorldName))
            {
                yield return GetWorldData(worldName);
            }
        }

        /// <summary>
        /// Example: a level added to configuration gains an empty LevelProgress, and a level
        /// removed from configuration has its saved record deleted. Only level records are pruned;
        /// progress for worlds missing from configuration stays.
        /// </summary>
        private static void EnsureDataConsistency()
        {
            StringBuilder versionChangeLog = new StringBuilder();
            foreach (ConfigurationData.WorldConfiguration worldConfiguration in Configuration.Worlds)
            {
                PersistentData.WorldProgress worldProgress = Persistent.Worlds.FirstOrDefault(w => w.WorldName == worldConfiguration.WorldName);
                if (worldProgress == null)
                {
                    versionChangeLog.AppendLine("Creating world progress for world: " + worldConfiguration.WorldName);
                    worldProgress = new PersistentData.WorldProgress() { WorldName = worldConfiguration.WorldName };
                    Persistent.Worlds.Add(worldProgress);
                }
                foreach (ConfigurationData.LevelConfiguration levelConfiguration in worldConfiguration.Levels)
                {
                    PersistentData.LevelProgress levelProgress = worldProgress.Levels.FirstOrDefault(l => l.LevelName == levelConfiguration.LevelName);
                    if (levelProgress == null)
                    {
                        versionChangeLog.AppendLine("Creating level progress for level: " + levelConfiguration.LevelName);
                        levelProgress = new PersistentData.LevelProgress() { LevelName = levelConfiguration.LevelName };
                        worldProgress.Levels.Add(levelProgress);
                    }
                }

                // Materialized with ToList before the removal loop, because removing from
                // worldProgress.Levels while a lazy Where is still enumerating it would throw.
                List<PersistentData.LevelProgress> progressForNonExistentLevels = worldProgress.Levels.Where(lp => !worldConfiguration.Levels.Any(l => l.LevelName == lp.LevelName)).ToList();
                foreach (PersistentData.LevelProgress levelProgress in progressForNonExistentLevels)
                {
                    versionChangeLog.AppendLine("Removing progress records for level " + levelProgress.LevelName);
                    worldProgress.Levels.Remove(levelProgress);
                }
                
                // The log is shared across worlds and never cleared, so once any world has
                // changed, Save runs again at the end of every later world in the loop.
                string versionChanges = versionChangeLog.ToString();
                if (!string.IsNullOrEmpty(versionChanges))
                {
                    Persistent.Save();
                }
            }
        }

        /// <summary>
        /// The order of Worlds and of each Levels list is what defines world and level order
        /// elsewhere, such as in TryGetNextLevelName.
        /// </summary>
        public class ConfigurationData
        {
            private const string FileName = "Configuration";

            public int Version { get; set; }
            public List<WorldConfiguration> Worlds { get; set; } = new List<WorldConfiguration>();

            /// <summary>
            /// Resolves the level's data path by name, throwing from First when the world or level
            /// is missing, then stamps both names onto the loaded object so it knows which level it
            /// is.
            /// </summary>
            public LevelData GetLevelData(string worldName, string levelName)
            {
                WorldConfiguration wc = Worlds.First(w => w.WorldName == worldName);
                LevelConfiguration lc = wc.Levels.First(l => l.LevelName == levelName);
                LevelData ld = Json.LoadJsonResource<LevelData>(lc.LevelDataPath);
                ld.WorldName = worldName;
                ld.LevelName = levelName;
                return ld;
            }

            /// <summary>
            /// Uses list order: for levels [A, B, C], A gives B and true, while C, an unknown world
            /// or an unknown level gives an empty string and false.
            /// </summary>
            public bool TryGetNextLevelName(string worldName, string levelName, out string nextLevelName)
            {
                nextLevelName = string.Empty;
                WorldConfiguration wc = Worlds.FirstOrDefault(w => w.WorldName == worldName);
                if (wc == null) return false;
                LevelConfiguration lc = wc.Levels.FirstOrDefault(l => l.LevelName == levelName);
                if (lc == null) return false;
                int levelIndex = wc.Levels.IndexOf(lc);
                int nextLevelIndex = levelIndex + 1;
                if (nextLevelIndex < wc.Levels.Count)
                {
                    nextLevelName = wc.Levels[nextLevelIndex].LevelName;
                    return true;
                }
                nextLevelName = string.Empty;
                return false;
            }

            public static ConfigurationData Load()
            {
                return Json.LoadJsonResource<ConfigurationData>(FileName);
            }

            /// <summary>
            /// Parses "x,y" into a Vector2, e.g. "1.5,2" gives (1.5, 2). Null, empty, a part count
            /// other than two, or an unparsable part each yield Vector2.zero.
            /// </summary>
            private static Vector2 GetPositionFromString(string pos)
            {
                if (string.IsNullOrEmpty(pos))
                    return Vector2.zero;
                var split = pos.Split(',');
                if (split.Length != 2)
                    return Vector2.zero;
                if (!float.TryParse(split[0], out float x) || !float.TryParse(split[1], out float y))
                    return Vector2.zero;
                return new Vector2(x, y);
            }

            public class WorldConfiguration
            {
                public string WorldName { get; set; }
                public bool Purchasable { get; set; }
                /// <summary>
                /// Only purchasable worlds can be locked. The name is lowercased to match the
                /// lowercased entries RockcrashStore keeps in PurchasedWorlds.
                /// </summary>
                public bool Locked => Purchasable && !GameData.Store.PurchasedWorlds.Contains(WorldName.ToLower());
                public List<LevelConfiguration> Levels { get; set; } = new List<LevelConfiguration>();
            }

            public class LevelConfiguration
            {
                public string LevelName { get; set; }
                public string LevelDataPath { get; set; }
            }
        }

        /// <summary>
        /// Player settings and progress, stored as JSON under Persistent.json. The property
        /// initializers act as defaults for a first run.
        /// </summary>
        public class PersistentData
        {
            private const string FileName = "Persistent.json";

            /// <summary>
            /// On first run a default instance is written before being read back, so the returned
            /// object comes from the stored file on both paths.
            /// </summary>
            public static PersistentData Load()
            {
                bool exists = Json.PersistentDataExists(FileName);
                if (!exists)
                {
                    PersistentData currentPersistentData = new PersistentData();
                    Json.SaveJsonPersistentData(FileName, currentPersistentData);
                }
                return Json.LoadJsonPersistentData<PersistentData>(FileName);
            }

            public void Save()
            {
                Json.SaveJsonPersistentData(FileName, this);
            }

            public int Version { get; set; } = 1;
            public bool AskForFeedback { get; set; } = true;
            public float SFXVolume { get; set; } = 1f;
            public float BGMVolume { get; set; } = 1f;
            public bool UseLargeDPad { get; set; } = false;
            public bool UseLeftHandedControls { get; set; } = false;
            public float DPadTransparency { get; set; } = 0f;
            public string SelectedWorldName { get; set; } = string.Empty;
            public List<WorldProgress> Worlds { get; set; } = new List<WorldProgress>();
            public AchievementProgress Progress { get; set; } = new AchievementProgress();
            public List<PlaySession> Sessions { get; set; } = new List<PlaySession>();

            public class WorldProgress
            {
                public string WorldName { get; set; }
                public string SelectedLevelName { get; set; } = string.Empty;
                public List<LevelProgress> Levels { get; set; } = new List<LevelProgress>();
            }

            public class LevelProgress
            {
                public string LevelName { get; set; }
                public bool Complete { get; set; }
                /// <summary>
                /// Derived rather than stored, e.g. three met objectives give three tier points.
                /// JsonIgnore keeps it out of the save file.
                /// </summary>
                [JsonIgnore]
                public int TierPoints => MetObjectives.Count;
                public StatCollection BestStats { get; set; } = new StatCollection();
                /// <summary>
                /// ObjectiveData compares by type and target, so list searches such as Contains
                /// match equal objectives even when they were loaded as separate instances.
                /// </summary>
                public List<ObjectiveData> MetObjectives { get; set; } = new List<ObjectiveData>();
            }

            public class AchievementProgress
            {
                public int GemsCollected { get; set; }
                public int BouldersPushed { get; set; }
                public int MonstersKilled { get; set; }
                public int StarsCollected { get; set; }
                public HashSet<string> DeathlessLevels { get; set; } = new HashSet<string>();
                public float LastTimeRemaining { get; set; }
                public HashSet<string> ColorsOfCollectedKeys { get; set; } = new HashSet<string>();
                public HashSet<string> CollectableItemsCollected { get; set; } = new HashSet<string>();
                public bool HasShared { get; set; }
            }

            public class PlaySession
            {
                public DateTime StartTime { get; set; }
            }
        }
    }
}
