/*
 * Binds the options panel to OptionsState in both directions. The constructor looks up the two
 * audio sliders, the two d-pad toggles and the transparency slider by hierarchy path, and writes
 * each change back to the view model. BindData pushes the view model's values into the controls.
 * Only the back button checks for null; the change handlers assume a view model is already set
 * when they fire.
 */
using PelroNia.Common.UI;

namespace PelroNia.Rockcrash.Views.Options
{
    public class OptionsView : UnityView<OptionsState>
    {
        private readonly UnitySlider sfxSlider;
        private readonly UnitySlider bgmSlider;

        private readonly UnityToggle dpadSizeToggle;
        private readonly UnityToggle dpadPositionToggle;
        private readonly UnitySlider dpadTransparencySlider;

        public OptionsView()
            : base("UI/Views/OptionsView")
        {
            UnityButton backButton = this.GetControl<UnityButton>("Panel/BackButton");
            backButton.OnPress += (o, e) =>
                                  {
                                      this.ViewModel?.Back();
                                  };

            this.bgmSlider = this.GetControl<UnitySlider>("Panel/Settings/Audio/BGMSetting/Slider");
            // Slider values are passed straight through with no clamping here, so their range is
            // whatever the slider allows.
            this.bgmSlider.OnValueChanged += (o, e) => this.ViewModel.BGMVolume = e.Value;

            this.sfxSlider = this.GetControl<UnitySlider>("Panel/Settings/Audio/SFXSetting/Slider");
            this.sfxSlider.OnValueChanged += (o, e) => this.ViewModel.SFXVolume = e.Value;

            this.dpadSizeToggle = this.GetControl<UnityToggle>("Panel/Settings/DPad/DPadSize/Toggle");
            this.dpadSizeToggle.PropertyChanged += (o, e) =>
                                                      {
                                                          // PropertyChanged fires for any property, so the
                                                          // name filter lets only IsOn changes through. The
                                                          // handler reads the current value from the toggle,
                                                          // because the event arguments carry only the name.
                                                          if (e.PropertyName == "IsOn")
                                                          {
                                                              this.ViewModel.UseLargeDPad = this.dpadSizeToggle.IsOn;
                                                          }
                                                      };

            this.dpadPositionToggle = this.GetControl<UnityToggle>("Panel/Settings/DPad/DPadPosition/Toggle");
            this.dpadPositionToggle.PropertyChanged += (o, e) =>
                                                       {
                                                           if (e.PropertyName == "IsOn")
                                                           {
                                                               // When this toggle is on, left-handed controls are
                                                               // used.
                                                               this.ViewModel.UseLeftHandedControls = this.dpadPositionToggle.IsOn;
                                                           }
                                                       };

            this.dpadTransparencySlider = this.GetControl<UnitySlider>("Panel/Settings/DPad/DPadTransparency/Slider");
            this.dpadTransparencySlider.OnValueChanged+= (o, e) => this.ViewModel.DPadTransparency = e.Value;
        }

        protected override void BindData()
        {
            // If setting a control raises one of the change handlers above, that handler writes
            // the same value back to the view model.
            this.bgmSlider.Value = this.ViewModel.BGMVolume;
            this.sfxSlider.Value = this.ViewModel.SFXVolume;

            // The size toggle on means the large d-pad, and the position toggle on means
            // left-handed controls.
            this.dpadSizeToggle.IsOn = this.ViewModel.UseLargeDPad;
            this.dpadPositionToggle.IsOn = this.ViewModel.UseLeftHandedControls;
            this.dpadTransparencySlider.Value = this.ViewModel.DPadTransparency;
        }
    }
}
