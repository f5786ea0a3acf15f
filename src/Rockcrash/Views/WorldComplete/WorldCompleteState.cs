/*
 * World-complete screen state. Its constructor mutes background music and plays a success sound.
 * Back restores the saved music volume before returning to the splash state.
 */
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Splash;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.WorldComplete
{
    public class WorldCompleteState : SingleViewState<WorldCompleteView>
    {
        public WorldCompleteState(string worldName)
        {
            Message = $"Congratulations, you completed {worldName} world";
            AudioManager.SetBGMVolumeScale(0);
            AudioManager.PlaySFX("Audio/SFX/World-Success", 1f);
        }

        /// <summary>
        /// The constructor always overwrites this default with the world name.
        /// </summary>
        public string Message { get; } = "Congratulations, you did it!";

        public void Back()
        {
            AudioManager.SetBGMVolumeScale(GameData.Persistent.BGMVolume);

            ChangeState(new SplashState());
        }

        protected override void BindViewModel(WorldCompleteView view)
        {
            view.ViewModel = this;
        }
    }
}
