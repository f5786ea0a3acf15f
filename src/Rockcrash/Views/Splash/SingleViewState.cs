/*
 * Base for states that show one shared view. The view is fetched once per state object, bound to
 * the state and shown on Enter, and hidden on Exit. Subclasses supply the binding, and they can
 * change state behind a fade, with an optional advert while the screen is faded out.
 */
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Common.Timeline;
using PelroNia.Common.UI;
using PelroNia.Rockcrash.Monetization;
using PelroNia.Rockcrash.Views.Transition;

namespace PelroNia.Rockcrash.Views.Splash
{
    public abstract class SingleViewState<T> : State where T : UnityControl
    {
        /// <summary>
        /// The shared view of type T, taken from ViewSource when the state object is created.
        /// </summary>
        protected T View { get; } = ViewSource.GetSharedView<T>();

        protected abstract void BindViewModel(T view);

        public override void Enter()
        {
            // Binding comes first, so the view has its view model before it becomes visible.
            BindViewModel(View);
            View.Visible = true;
        }

        public override void Exit()
        {
            View.Visible = false;
        }

        protected void TransitionToState(State state)
        {
            // The change happens between the fade-out and the fade-in, out of the player's sight.
            TimelineBuilder.Create()
                .Add(TransitionManager.Squares.FadeOut())
                .Do(() => ChangeState(state))
                .Add(TransitionManager.Squares.FadeIn())
                .Play();
        }

        protected void TransitionToStateWithAdvert(State state)
        {
            TimelineBuilder.Create()
                .Add(TransitionManager.Squares.FadeOut())
                .Add(AdManager.DisplayAd(AdManager.TransitionType.StartLevel))
                .Do(() => ChangeState(state))
                .Add(TransitionManager.Squares.FadeIn())
                .Play();
        }
    }
}
