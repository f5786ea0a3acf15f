/*
 * Builds a summary of every world from the game data once, when the state is created, and serves
 * as the world select view's model. Back returns to the splash state, and choosing a world opens
 * its level select, going through a store purchase first when the world is locked.
 */
using System.Collections.Generic;
using System.Linq;
using PelroNia.Common.Util;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Error;
using PelroNia.Rockcrash.Views.Level;
using PelroNia.Rockcrash.Views.Splash;

namespace PelroNia.Rockcrash.Views.WorldSelect
{
    public class WorldSelectState : SingleViewState<WorldSelectView>, IWorldSelectViewModel
    {
        public WorldSelectState()
        {
            // Each level is worth up to 3 stars, so a world with 10 levels shows a total of 30.
            Worlds = GameData
                .GetAllWorldData()
                .Select(t => new WorldInfo()
                {
                    Name = t.progress.WorldName,
                    CollectedStars = t.progress.Levels.Sum(l => l.TierPoints),
                    TotalStars = t.progress.Levels.Count * 3
                })
                .ToList();
        }

        /// <summary>
        /// The list is filled only in the constructor, so progress earned later shows only in a
        /// newly created state.
        /// </summary>
        public IList<WorldInfo> Worlds { get; }

        public void Back()
        {
            TransitionToState(new SplashState());
        }

        public void SelectWorld(string worldName)
        {
            // For a locked world only the purchase success callback opens level select; a failure
            // goes to ErrorUtil.ShowError.
            if (GameData.GetWorldData(worldName).Item1.Locked)
                GameData.Store.PurchaseWorld(worldName, () => TransitionToState(new LevelSelectState(worldName)), ErrorUtil.ShowError);
            else
                TransitionToState(new LevelSelectState(worldName));
        }

        protected override void BindViewModel(WorldSelectView view)
        {
            // The view's back and world buttons call Back and SelectWorld on this object.
            view.ViewModel = this;
        }
    }
}
