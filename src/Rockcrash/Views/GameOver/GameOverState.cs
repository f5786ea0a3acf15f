/*
 * Game-over state that acts as its own view model for GameOverView. Creating it plays the
 * level-failed sound. The view's two buttons either return to the level's world select, logged as
 * an abandoned attempt, or restart as the next attempt.
 */
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Level;
using PelroNia.Rockcrash.Views.Splash;

namespace PelroNia.Rockcrash.Views.GameOver
{
    public class GameOverState : SingleViewState<GameOverView>
    {
        private readonly LevelData levelData;
        private readonly int attempt;

        public GameOverState(LevelData level, int attempt)
        {
            this.levelData = level;
            this.attempt = attempt;
            AudioManager.PlaySFX("Audio/SFX/Level-Failed");
        }

        protected override void BindViewModel(GameOverView view)
        {
            view.ViewModel = this;
        }

        public void LevelSelect()
        {
            // The attempt that just failed is reported unchanged.
            RockcrashAnalytics.LevelAbandonded(this.levelData, this.attempt);

            ChangeState(new LevelSelectState(this.levelData.WorldName));
        }

        public void Restart()
        {
            // The attempt number goes up by one and the same number goes to analytics: failing
            // attempt 1 restarts as attempt 2.
            RockcrashAnalytics.LevelRestarted(this.levelData, this.attempt + 1, RockcrashAnalytics.LevelRestartReason.Retry);
            // This restart goes through an advert transition, unlike the pause menu's restart,
            // which changes state directly.
            TransitionToStateWithAdvert(new GameplayState(this.levelData, this.attempt + 1));
        }
    }
}
