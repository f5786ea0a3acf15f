/*
 * Control wrapper that pairs a Unity Toggle on its GameObject with a child Label control. It
 * exposes the text and the on state, and raises PropertyChanged for IsOn whenever the Toggle
 * reports a value change.
 */
namespace PelroNia.Common.UI
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class UnityToggle
        : UnityControl
        , INotifyPropertyChanged
    {
        private readonly UnityLabel label;
        private readonly UnityEngine.UI.Toggle toggle;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get { return this.label.Text; }
            // Text changes raise no PropertyChanged.
            set { this.label.Text = value; }
        }

        public bool IsOn
        {
            get { return this.toggle.isOn; }
            set { this.toggle.isOn = value; }
        }

        public UnityToggle(string controlPath)
            : base(controlPath)
        {
            this.label = this.GetControl<UnityLabel>("Label");
            this.toggle = GameObject.GetComponent<UnityEngine.UI.Toggle>();
            this.toggle.onValueChanged.AddListener(b=>
            {
                // The name is passed explicitly because CallerMemberName here would supply the
                // constructor's name instead of IsOn.
                this.RaisePropertyChanged(nameof(IsOn));
            });
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
