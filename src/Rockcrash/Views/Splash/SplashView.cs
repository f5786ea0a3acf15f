/*
 * Wires the splash buttons to SplashState, which is used directly as the view model. Start,
 * credits, options and share call its methods and are ignored when no model is bound. The last
 * button opens a fixed web address through Application.OpenURL.
 */
using PelroNia.Common.UI;
using PelroNia.Rockcrash.Views.Level;
using PelroNia.Rockcrash.Views.WorldSelect;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Splash
{
    public class SplashView : UnityView<SplashState>
    {
        public SplashView() : base("UI/Views/SplashView")
        {
            var startButton = GetControl<UnityButton>("StartButton");
            startButton.OnPress += (o, e) => { ViewModel?.Start(); };

            var creditsButton = GetControl<UnityButton>("CreditsButton");
            creditsButton.OnPress += (o, e) => { ViewModel?.ShowCredits(); };

            var optionsButton = GetControl<UnityButton>("OptionsButton");
            optionsButton.OnPress += (o, e) => { ViewModel?.ShowOptions(); };

            var shareButton = GetControl<UnityButton>("ShareButton");
            shareButton.OnPress += (o, e) => { ViewModel?.Share(); };
            
            var pelroNiaButton = GetControl<UnityButton>("PelroNiaButton");
            pelroNiaButton.OnPress += (o, e) => { Application.OpenURL("https://www.studio.example"); };
        }
    }
}
