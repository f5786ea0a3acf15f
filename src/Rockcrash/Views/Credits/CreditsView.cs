/*
 * Shows the credits in a masked label that moves upward at a fixed speed each frame and jumps back
 * to the start once it has passed the screen. The back button calls the state's Back when a view
 * model is bound.
 */
using PelroNia.Common.UI;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Credits
{
    public class CreditsView : UnityView<CreditsState>
    {
        private const    float       ScreenHeight = 540f;
        private const    float       ScrollSpeed  = 60f;
        private readonly UnityLabel  creditsLabel;

        public CreditsView()
            : base("UI/Views/CreditsView")
        {
            creditsLabel = GetControl<UnityLabel>("CreditsMask/Credits");
            UnityButton backButton = GetControl<UnityButton>("BackButton");
            backButton.OnPress += (o, e) => ViewModel?.Back();
        }

        public void ScrollCredits()
        {
            float y = ScrollSpeed * Time.deltaTime;
            creditsLabel.Position = new Vector2(0f, creditsLabel.Position.y + y);
            // Resets once y exceeds 540 plus the label height; for example, a 10-line text gets a
            // height of 10 × 60 = 600, so it wraps at y > 1140, about 19 seconds at 60 units per
            // second.
            if (creditsLabel.Position.y > ScreenHeight + creditsLabel.AnchorSize.y)
            {
                creditsLabel.Position = new Vector2(0f, 0f);
            }
        }

        protected override void BindData()
        {
            creditsLabel.Position = new Vector2(0f, 0f);
            creditsLabel.Text = ViewModel.CreditsText;
            // Split also counts a trailing '\n' as one extra empty entry, so text ending in a
            // newline yields one more line than it shows.
            int lineCount = ViewModel.CreditsText.Split('\n').Length;
            creditsLabel.AnchorSize = new Vector2(creditsLabel.AnchorSize.x, lineCount * ScrollSpeed);
        }
    }
}
