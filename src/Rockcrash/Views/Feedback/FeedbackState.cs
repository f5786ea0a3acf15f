/*
 * View model for FeedbackView. Each of the three choices turns off feedback prompts and then runs
 * the completion callback. NoThanks and LeaveFeedback make the opt-out permanent by saving it.
 * MaybeLater stops prompts for the current session only. LeaveFeedback also opens the store page
 * first.
 */
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Views.Splash;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Feedback
{
    public class FeedbackState : SingleViewState<FeedbackView>
    {
        private readonly System.Action onComplete;

        public FeedbackState(System.Action onComplete)
        {
            this.onComplete = onComplete;
        }

        public void NoThanks()
        {
            FeedbackManager.DisableFeedback(true);
            this.Done();
        }

        public void MaybeLater()
        {
            FeedbackManager.DisableFeedback(false);
            this.Done();
        }

        public void LeaveFeedback()
        {
            Application.OpenURL(GameData.Static.StorePageUrl);
            FeedbackManager.DisableFeedback(true);
            this.Done();
        }

        protected override void BindViewModel(FeedbackView view)
        {
            // The state object itself serves as the view's model, so the button handlers call the
            // methods above directly.
            view.ViewModel = this;
        }

        private void Done()
        {
            this.onComplete?.Invoke();
        }
    }
}
