/*
 * Pause state shown over gameplay. It reuses the shared MultiView in Resume mode with a "Paused"
 * banner and wires resume, restart and level select to its own methods. For each objective of the
 * level it shows the objective text and whether saved progress marks it met. Every action calls
 * PopState first; Restart and LevelSelect then move on with ChangeState.
 */
using System.Linq;
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Level;
using PelroNia.Rockcrash.Views.Multi;
using PelroNia.Rockcrash.Views.Splash;

namespace PelroNia.Rockcrash.Views.Pause
{
    public class PauseState : SingleViewState<MultiView>
    {
        private readonly LevelData levelData;
        private readonly int attempt;

        public PauseState(LevelData level, int attempt)
        {
            this.levelData = level;
            this.attempt = attempt;
        }

        public void Resume()
        {
            PopState();
        }

        public void Restart()
        {
            PopState();
            // Unlike the game-over restart, this goes straight to gameplay with no advert. The
            // attempt number still goes up by one, so pausing on attempt 3 and restarting gives
            // attempt 4.
            RockcrashAnalytics.LevelRestarted(this.levelData, this.attempt + 1, RockcrashAnalytics.LevelRestartReason.Retry);
            ChangeState(new GameplayState(this.levelData, this.attempt + 1));
        }

        public void LevelSelect()
        {
            // The abandonment is logged before PopState, while Restart logs after it.
            RockcrashAnalytics.LevelAbandonded(this.levelData, this.attempt);
            PopState();
            ChangeState(new LevelSelectState(levelData.WorldName));
        }

        protected override void BindViewModel(MultiView view)
        {
            MultiViewModel viewModel = new MultiViewModel
                                       {
                                           BannerText = "Paused",
                                           Mode = MultiButtonMode.Resume,
                                           Resume = this.Resume,
                                           Restart = this.Restart,
                                           LevelSelect = this.LevelSelect,
                                           ObjectiveInfo = this.GetObjectiveInfo()
                                       };
            view.ViewModel = viewModel;
        }

        private IObjectiveInfo[] GetObjectiveInfo()
        {
            // Progress is looked up by world and level name, the same pair the level select uses.
            var levelProgress = GameData.GetLevelProgress(this.levelData.WorldName, this.levelData.LevelName);

            // Produces one entry per objective in the level's own order.
            return this.levelData.Objectives.Select(od => new Multi.ObjectiveInfo(od.ObjectiveText, GetObjectiveState(levelProgress, od))).ToArray();
        }

        private ObjectiveState GetObjectiveState(GameData.PersistentData.LevelProgress levelProgress, ObjectiveData od)
        {
            // An objective counts as met only if the saved MetObjectives contains this
            // ObjectiveData under its equality comparison. Otherwise it shows as not met.
            return levelProgress.MetObjectives.Contains(od) ? ObjectiveState.Met : ObjectiveState.NotMet;
        }
    }
}
