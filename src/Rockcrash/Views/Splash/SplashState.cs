/*
 * Title screen. Its view's actions go to world select, credits or options, or share the game.
 * Start and credits change state behind a fade, options is pushed on top, and the editor key and
 * F3 switch state at once.
 */
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Chemystery.Test;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Credits;
using PelroNia.Rockcrash.Views.Editor;
using PelroNia.Rockcrash.Views.Options;
using PelroNia.Rockcrash.Views.WorldComplete;
using PelroNia.Rockcrash.Views.WorldSelect;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Splash
{
    public class SplashState : SingleViewState<SplashView>
    {
        public void Start()
        {
            TransitionToState(new WorldSelectState());
        }

        public void ShowCredits()
        {
            TransitionToState(new CreditsState());
        }

        protected override void BindViewModel(SplashView view)
        {
            view.ViewModel = this;
        }

        public override void Update()
        {
            if (SpecialInput.IsKeyDown(KeyBindings.EditorMode))
            {
                ChangeState(new EditorState());
            }

            if (SpecialInput.IsKeyDown(KeyCode.F3))
            {
                // F3 opens the world-complete screen for the world named "Easy".
                ShowLatestView();
            }
        }

        public void Share()
        {
            ShareManager.Share();
        }

        public void ShowOptions()
        {
            // Pushed rather than changed, so closing options comes back to this screen.
            PushState(new OptionsState());
        }

        private void ShowLatestView()
        {
            ChangeState(new WorldCompleteState("Easy"));
        }

    }
}
