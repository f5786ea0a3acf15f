/*
 * Loads the feedback panel and sends each of its three buttons to a FeedbackState choice. Each
 * handler uses ViewModel?., so a press made before a view model is bound does nothing.
 */
using PelroNia.Common.UI;

namespace PelroNia.Rockcrash.Views.Feedback
{
    public class FeedbackView : UnityView<FeedbackState>
    {
        public FeedbackView()
            : base("UI/Views/FeedbackView")
        {
            UnityButton noThanksButton = this.GetControl<UnityButton>("Panel/NoThanksButton");
            noThanksButton.OnPress += (o, e) =>
                                  {
                                      ViewModel?.NoThanks();
                                  };

            // The control path must stay in step with the UI layout.
            UnityButton maybeLaterButton = this.GetControl<UnityButton>("Panel/MaybeLaterButton");
            maybeLaterButton.OnPress += (o, e) =>
                                        {
                                            ViewModel?.MaybeLater();
                                        };

            // The OK button leaves feedback. That opens the store page and turns prompts off
            // permanently, not just for this session.
            UnityButton okButton = this.GetControl<UnityButton>("Panel/OKButton");
            okButton.OnPress += (o, e) =>
                                {
                                    ViewModel?.LeaveFeedback();
                                };
        }
    }
}
