using PelroNia.Common.UI;

namespace PelroNia.Rockcrash.Views.Feedback
{
    /// <summary>
    /// Each button calls the matching answer on FeedbackState and is ignored while no view model is
    /// bound.
    /// </summary>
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

            // The control path and variable name must stay in step with the UI prefab layout.
            UnityButton mabyeLaterButton = this.GetControl<UnityButton>("Panel/MaybeLaterButton");
            mabyeLaterButton.OnPress += (o, e) =>
                                        {
                                            ViewModel?.MaybeLater();
                                        };

            UnityButton okButton = this.GetControl<UnityButton>("Panel/OKButton");
            okButton.OnPress += (o, e) =>
                                {
                                    ViewModel?.LeaveFeedback();
                                };
        }
    }
}
