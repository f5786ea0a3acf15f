/*
 * Exposes the stored sound and direction-pad settings to OptionsView as bindable properties.
 * Getters read straight from GameData.Persistent, so they return the saved values. Setters pass
 * through private methods that store the value, save, and then push it to AudioManager or the
 * DirectionPadControl singleton. Back pops this state.
 */
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Gameplay;
using PelroNia.Rockcrash.Views.Splash;

namespace PelroNia.Rockcrash.Views.Options
{
    /// <summary>
    /// Acts as its own view model; each setter writes the setting, saves it at once and applies it
    /// live.
    /// </summary>
    public class OptionsState : SingleViewState<OptionsView>
    {
        /// <summary>
        /// There is no local copy, so a value assigned here is what the getter returns next.
        /// </summary>
        public float BGMVolume
        {
            get { return GameData.Persistent.BGMVolume; }
            set { this.SetBGMVolume(value); }
        }

        public float SFXVolume
        {
            get { return GameData.Persistent.SFXVolume; }
            set { this.SetSFXVolume(value); }
        }

        public bool UseLargeDPad
        {
            get
            {
                return GameData.Persistent.UseLargeDPad;
            }
            set { this.SetUseLargeDPad(value); }
        }

        public bool UseLeftHandedControls
        {
            get
            {
                return GameData.Persistent.UseLeftHandedControls;
            }

            set { this.SetUseLeftHandedControls(value); }
        }

        public float DPadTransparency
        {
            get { return GameData.Persistent.DPadTransparency; }
            set { this.SetDPadTransparency(value); }
        }

        /// <summary>
        /// Leaving needs no extra save, because every setter has already saved its change.
        /// </summary>
        public void Back()
        {
            PopState();
        }

        protected override void BindViewModel(OptionsView view)
        {
            // The view is bound to this state itself, so its controls read and write these
            // properties directly.
            view.ViewModel = this;
        }

        /// <summary>
        /// Every change is saved straight away, so dragging a slider saves on each value change.
        /// </summary>
        private void SetBGMVolume(float value)
        {
            GameData.Persistent.BGMVolume = value;
            GameData.Persistent.Save();

            // The same value is passed on as the music volume scale; no range check is made here.
            AudioManager.SetBGMVolumeScale(value);
        }

        private void SetSFXVolume(float value)
        {
            GameData.Persistent.SFXVolume = value;
            GameData.Persistent.Save();

            AudioManager.SetSFXVolumeScale(value);
        }

        private void SetUseLargeDPad(bool value)
        {
            GameData.Persistent.UseLargeDPad = value;
            GameData.Persistent.Save();

            // The large pad is drawn at 1.5 times normal size, the normal pad at 1.0.
            DirectionPadControl.Instance.ScaleFactor = GameData.Persistent.UseLargeDPad ? 1.5f : 1.0f;
        }

        private void SetUseLeftHandedControls(bool value)
        {
            GameData.Persistent.UseLeftHandedControls = value;
            GameData.Persistent.Save();

            // The argument is applied directly, while the large-pad setter reads back the stored
            // flag; after the assignment both hold the same value.
            DirectionPadControl.Instance.LeftHanded = value;
        }

        private void SetDPadTransparency(float value)
        {
            GameData.Persistent.DPadTransparency = value;
            GameData.Persistent.Save();

            // The transparency reaches the pad unchanged from whatever the view sends.
            DirectionPadControl.Instance.Transparency = value;
        }
    }
}
