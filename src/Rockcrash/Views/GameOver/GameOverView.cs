/*
 * Loads the game-over panel and sends its LevelSelectButton and RestartButton presses to
 * GameOverState. The null-conditional calls make presses do nothing until a view model is set.
 */
using PelroNia.Common.UI;
using PelroNia.Rockcrash.Monetization;

namespace PelroNia.Rockcrash.Views.GameOver
{
    public class GameOverView : UnityView<GameOverState>
    {
        public GameOverView()
            : base("UI/Views/GameOverView")
        {
            UnityButton levelSelectButton = this.GetControl<UnityButton>("Panel/LevelSelectButton");
            levelSelectButton.OnPress += (o, e) =>
                                         {
                                             ViewModel?.LevelSelect();
                                         };

            UnityButton restartButton = this.GetControl<UnityButton>("Panel/RestartButton");
            restartButton.OnPress += (o, e) =>
                                         {
                                             ViewModel?.Restart();
                                         };
        }
    }
}
