/*
 * Holds the credits text, asks the credits view to scroll once per update and returns to the
 * splash state when Back is called; it binds itself to the view as its view model.
 */
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Rockcrash.Views.Splash;

namespace PelroNia.Rockcrash.Views.Credits
{
    public class CreditsState : SingleViewState<CreditsView>
    {
        /// <summary>
        /// Lines are split on '\n', and the view counts them to size the scrolling area, so adding
        /// or removing lines changes how far the credits travel before they wrap.
        /// </summary>
        public string CreditsText { get; } = 
            "Thank you for playing Rockcrash!\n" +
            "\n" +
            "Created by Sam Porter\n" +
            "\n" +
            "* Audio *\n" +
            "\n" +
            "Nico Vale - SFX\n" +
            "soundsmith42 - SFX\n" +
            "\n" +
            "* Special Thanks *\n" +
            "\n" +
            "Mum and Dad x\n" +
            "\n" +
            "* Testing *\n" +
            "\n" +
            "Dana Hill\n" +
            "Robin Marsh\n" +
            "Tess Harlow\n" +
            "Owen Pike\n" +
            "Ravi Brook\n" +
            "Lena Ford\n";

        public override void Update()
        {
            View.ScrollCredits();
        }

        public void Back()
        {
            ChangeState(new SplashState());
        }

        protected override void BindViewModel(CreditsView view)
        {
            view.ViewModel = this;
        }
    }
}
