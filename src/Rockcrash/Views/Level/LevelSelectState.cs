/*
 * Builds the level list for one world from saved progress and is the view model it binds to
 * LevelSelectView. Selecting a level reports the start to analytics, then moves to gameplay after
 * an advert. Back returns to world selection.
 */
using System.Collections.Generic;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Splash;
using PelroNia.Rockcrash.Views.WorldSelect;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Level
{
    public class LevelSelectState : SingleViewState<LevelSelectView>, ILevelSelectViewModel
    {
        private readonly string worldName;

        #region ILevelSelectViewModel

        public IList<LevelInfo> Levels { get; }

        #endregion

        public LevelSelectState(string worldName)
        {
            this.worldName = worldName;

            var worldProgress = GameData.GetWorldData(worldName).Item2;
            var levelInfoList = new List<LevelInfo>();

            // Holds the index of the last completed level seen so far, or -1. Each level opens if
            // it is within two of it, and each level only sees completions at or before its own
            // index. With no completions, levels 0 and 1 are open. With only level 3 complete,
            // levels 0, 1, 3, 4 and 5 are open.
            var highestUnlocked = -1;
            for (var i = 0; i < worldProgress.Levels.Count; ++i)
            {
                var levelProgress = worldProgress.Levels[i];
                if (levelProgress.Complete)
                {
                    highestUnlocked = i;
                }
                
                levelInfoList.Add(new LevelInfo
                {
                    Name = levelProgress.LevelName,
                    StarCount = levelProgress.TierPoints,
                    Unlocked = i <= highestUnlocked + 2
                });
            }
            
            Debug.Log($"Highest unlocked = {highestUnlocked}");

            Levels = levelInfoList;
        }

        protected override void BindViewModel(LevelSelectView view)
        {
            view.ViewModel = this;
        }

        public void SelectLevel(string levelName)
        {
            var levelData = GameData.Configuration.GetLevelData(worldName, levelName);
            RockcrashAnalytics.LevelStarted(levelData);
            TransitionToStateWithAdvert(new GameplayState(levelData, 1, true));
        }

        public void Back()
        {
            TransitionToState(new WorldSelectState());
        }
    }
}
