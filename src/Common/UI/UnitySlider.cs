/*
 * Wraps a Slider component and re-raises its value changes as an event carrying the new float.
 */
namespace PelroNia.Common.UI
{
    using System;
    using UnityEngine.UI;

    public class UnitySlider : UnityControl
    {
        private readonly Slider slider;

        public event EventHandler<ValueChangedEventArgs<float>> OnValueChanged;

        public float Value
        {
            get => this.slider.value;
            // Unity's slider raises onValueChanged when this changes its value, so OnValueChanged
            // fires too.
            set => this.slider.value = value;
        }
        
        public UnitySlider(string controlPath)
            : base(controlPath)
        {
            this.slider = this.GameObject.GetComponent<Slider>();
            this.slider.onValueChanged.AddListener(this.ValueChanged);
        }

        private void ValueChanged(float v)
        {
            // Skips raising when nobody has subscribed.
            OnValueChanged?.Invoke(this, new ValueChangedEventArgs<float>(v));
        }
    }
}
