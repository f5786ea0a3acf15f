/*
 * Fills a panel with a banner, an accent image, restart and level-select buttons, a third button
 * that acts as Next or Resume or is hidden depending on the mode, and three objective rows.
 * Binding resets every row, fills stars at once for met objectives and animates just-met ones one
 * after another. Each animated star grows from half size past full size, then settles back to full
 * size.
 */
using PelroNia.Common.Timeline;
using PelroNia.Common.UI;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Multi
{
    public class MultiView : UnityView<IMultiViewModel>
    {
        private readonly UnityLabel bannerLabel;
        private readonly UnityImage accentImage;
        private readonly UnityButton resumeNextButton;
        private readonly ObjectiveDisplay[] objectiveDisplay;

        public MultiView() : base("UI/Views/MultiView")
        {
            bannerLabel = GetControl<UnityLabel>("Panel/Banner/Text");
            accentImage = GetControl<UnityImage>("Panel/AccentImage");

            var restartButton = GetControl<UnityButton>("Panel/RestartButton");
            restartButton.OnPress += (o, e) => { ViewModel?.Restart(); };

            var levelSelectButton = GetControl<UnityButton>("Panel/LevelSelectButton");
            levelSelectButton.OnPress += (o, e) => { ViewModel?.LevelSelect(); };

            resumeNextButton = GetControl<UnityButton>("Panel/ResumeNextButton");
            resumeNextButton.OnPress += (o, e) =>
            {
                // Next is called only in Next mode; in any other mode the press calls Resume.
                if (ViewModel.Mode == MultiButtonMode.Next)
                {
                    ViewModel?.Next();
                }
                else
                {
                    ViewModel?.Resume();
                }
            };

            // Exactly three rows, Objective1 to Objective3. BindData reads ObjectiveInfo entries 0
            // to 2 to match, so that array must hold at least three.
            objectiveDisplay = new ObjectiveDisplay[3];
            for (var i = 0; i < 3; ++i)
            {
                objectiveDisplay[i] =
                    GetControl<ObjectiveDisplay>($"Panel/Objectives/Objective{i + 1}");
            }
        }

        protected override void BindData()
        {
            bannerLabel.Text = ViewModel.BannerText;
            accentImage.ImageName = ViewModel.AccentImageName;
            resumeNextButton.Visible = ViewModel.Mode != MultiButtonMode.None;
            resumeNextButton.Text = (ViewModel.Mode == MultiButtonMode.Next) ? "Next" : "Resume";

            // Reveals start 0.2 s after binding, and each just-met row pushes the next one back by
            // 0.5 s. For example, if rows 0 and 2 were just met, they start at 0.2 and 0.7. Met
            // rows fill at once, and other rows stay empty.
            var startTime = 0.2f;
            for (var i = 0; i < 3; ++i)
            {
                var objectiveInfo = ViewModel.ObjectiveInfo[i];
                var display = objectiveDisplay[i];
                
                // Every row starts with its star hidden before its state is applied.
                display.Reset(objectiveInfo.Description);
                switch (objectiveInfo.State)
                {
                    case ObjectiveState.JustMet:
                        var duration = 0.5f;
                        display.AnimateReveal(startTime, duration);
                        startTime += duration;
                        break;
                    case ObjectiveState.Met:
                        display.Reveal();
                        break;
                }
            }
        }

        public class ObjectiveDisplay : UnityControl
        {
            private readonly UnityLabel descriptionLabel;
            private readonly UnityImage starFillImage;

            public string Description
            {
                get => descriptionLabel.Text;
                set => descriptionLabel.Text = value;
            }

            public ObjectiveDisplay(string name) : base(name)
            {
                descriptionLabel = GetControl<UnityLabel>("Description");
                starFillImage = GetControl<UnityImage>("Star/Fill");
            }

            public void Reset(string description)
            {
                descriptionLabel.Text = description;
                starFillImage.Visible = false;
            }

            public void Reveal()
            {
                starFillImage.Visible = true;
            }

            public void AnimateReveal(float startTime, float duration)
            {
                // Splits the time 80:20 between growing and settling; for example, 0.5 s gives 0.4
                // s and 0.1 s.
                var firstDuration = duration * 0.8f;
                var secondDuration = duration * 0.2f;

                TimelineBuilder.Create()
                    .Wait(startTime)
                    .Do(() => starFillImage.Scale = new Vector3(0.5f, 0.5f, 1f))
                    .Do(() => starFillImage.Visible = true)
                    .WithCoeff(firstDuration, c =>
                    {
                        // For c from 0 to 1, the scale goes from 0.5 to 1.2 in the first stage,
                        // then from 1.2 back to 1.0 in the second, which gives the overshoot.
                        var s = 0.5f + c * 0.7f;
                        starFillImage.Scale = new Vector3(s, s, 1f);
                    })
                    .WithCoeff(secondDuration, c =>
                    {
                        var s = 1.2f + c * -0.2f;
                        starFillImage.Scale = new Vector3(s, s, 1f);
                    })
                    .Play();
            }
        }
    }
}
