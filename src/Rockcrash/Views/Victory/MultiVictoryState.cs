/*
 * Victory screen for a finished level, shown through the shared multi-purpose view. The
 * constructor finds out whether the world has a next level and plays the success sound. Binding
 * builds the view model with the banner, the button mode, each objective's state and three
 * actions. Next starts the next level's first attempt, Restart replays this level as a new
 * attempt, and LevelSelect goes back to the world's level list. It expects the newly met
 * objectives to be in level progress already.
 */
using System.Collections.Generic;
using System.Linq;
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Rockcrash.Data;
using static PelroNia.Rockcrash.Data.GameData;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Level;
using PelroNia.Rockcrash.Views.Multi;
using PelroNia.Rockcrash.Views.Notebook;
using PelroNia.Rockcrash.Views.Splash;
using PelroNia.Rockcrash.Views.Victory;

namespace PelroNia.Rockcrash.Views.Victory
{
    public class MultiVictoryState : SingleViewState<MultiView>
    {
        private readonly LevelData levelData;
        private readonly IStatCollection stats;
        private readonly IList<ObjectiveData> justMetObjectives;
        private readonly int attempt;
        private readonly bool hasNextLevel;
        private readonly string nextLevelName;

        public MultiVictoryState(LevelData levelData, IStatCollection stats, IList<ObjectiveData> justMetObjectives, int attempt)
        {
            this.levelData = levelData;
            this.stats = stats;
            this.justMetObjectives = justMetObjectives;
            this.attempt = attempt;

            // nextLevelName is used by Next and is only valid when this returns true.
            hasNextLevel = GameData.Configuration.TryGetNextLevelName(levelData.WorldName, levelData.LevelName, out nextLevelName);
            AudioManager.PlaySFX("Audio/SFX/Level-Success");
        }

        protected override void BindViewModel(MultiView view)
        {
            // The Next mode is used only when a following level exists.
            var buttonMode = hasNextLevel ? MultiButtonMode.Next : MultiButtonMode.None;

            var viewModel = new MultiViewModel
            {
                BannerText = "Victory",
                Mode = buttonMode,
                Next = Next,
                Restart = Restart,
                LevelSelect = LevelSelect,
                ObjectiveInfo = GetObjectiveInfo()
            };

            view.ViewModel = viewModel;
        }

        private IObjectiveInfo[] GetObjectiveInfo()
        {
            var levelProgress = GameData.GetLevelProgress(levelData.WorldName, levelData.LevelName);

            return levelData.Objectives
                .Select(od => new Multi.ObjectiveInfo(od.ObjectiveText, GetObjectiveState(od)))
                .ToArray();

            // JustMet is checked first. The just-met objectives were already added to
            // MetObjectives, so both lists hold them, and this order decides which state shows.
            ObjectiveState GetObjectiveState(ObjectiveData od)
            {
                if (justMetObjectives.Contains(od))
                {
                    return ObjectiveState.JustMet;
                }

                return levelProgress.MetObjectives.Contains(od) ? ObjectiveState.Met : ObjectiveState.NotMet;
            }
        }

        private void Next()
        {
            var wp = Persistent.Worlds.First(w => w.WorldName == levelData.WorldName);
            // The next level is stored as the world's selected level and saved before it starts.
            wp.SelectedLevelName = nextLevelName;

            Persistent.Save();

            var ld = GameData.Configuration.GetLevelData(levelData.WorldName, nextLevelName);
            RockcrashAnalytics.LevelStarted(ld);

            // The next level starts at attempt 1 and may ask for feedback; a restart passes false.
            TransitionToStateWithAdvert(new GameplayState(ld, 1, true));
        }

        private void Restart()
        {
            // A restart counts as a new attempt: replaying after the first try passes 2.
            var newAttempt = attempt + 1;

            RockcrashAnalytics.LevelRestarted(levelData, newAttempt, RockcrashAnalytics.LevelRestartReason.Replay);

            TransitionToStateWithAdvert(new GameplayState(levelData, newAttempt, false));
        }

        private void LevelSelect()
        {
            // Level select changes state directly, without the fade that Next and Restart use.
            ChangeState(new LevelSelectState(levelData.WorldName));
        }
    }
}
