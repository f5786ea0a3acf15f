/*
 * A UnityButton that adds a ButtonRepeater to its GameObject and re-raises each repeater fire as
 * OnHeld. It also exposes the repeat interval and a Reset that stops repeating.
 */
namespace PelroNia.Common.Prototype
{
    using System;
    using UI;

    public class RepeaterButton : UnityButton
    {
        private readonly ButtonRepeater buttonRepeater;

        public event EventHandler OnHeld;

        public float RepeatInterval
        {
            get { return this.buttonRepeater.RepeatInterval; }
            set { this.buttonRepeater.RepeatInterval = value; }
        }

        public RepeaterButton(string controlPath)
            : base(controlPath)
        {
            this.buttonRepeater = this.GameObject.AddComponent<ButtonRepeater>();
            // OnHeld fires on the first press as well as on each repeat.
            this.buttonRepeater.OnFire = () =>
            {
                this.OnHeld?.Invoke(this, EventArgs.Empty);
            };
        }

        public void Reset()
        {
            this.buttonRepeater.Reset();
        }
    }
}
