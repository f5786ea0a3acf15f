/*
 * Displays an error panel loaded from "UI/Views/ErrorView". BindData copies the view model's text
 * into the label. Pressing OK hides the panel first and then calls the view model's Done; that
 * call is skipped when no view model is set.
 */
using PelroNia.Common.UI;

namespace PelroNia.Rockcrash.Views.Error
{
    public class ErrorView : UnityView<ErrorViewModel>
    {
        private readonly UnityLabel errorLabel;

        public ErrorView()
            : base("UI/Views/ErrorView")
        {
            this.errorLabel = this.GetControl<UnityLabel>("Panel/Text");

            UnityButton okButton = this.GetControl<UnityButton>("Panel/OKButton");
            okButton.OnPress += (o, e) =>
                             {
                                 this.Visible = false;
                                 this.ViewModel?.Done();
                             };
        }

        protected override void BindData()
        {
            this.errorLabel.Text = this.ViewModel.ErrorText;
        }
    }
}
