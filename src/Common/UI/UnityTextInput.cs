/*
 * Control wrapper around a Unity InputField found on the control's GameObject. It re-raises each
 * value change as OnTextChanged with the new text.
 */
namespace PelroNia.Common.UI
{
    using System;

    public class UnityTextInput : UnityControl
    {
        private readonly UnityEngine.UI.InputField inputField;

        public event EventHandler<TextEventArgs> OnTextChanged;

        public string Text
        {
            get { return this.inputField.text; }
            set
            {
                // Every assigned value is written to the Unity console log.
                UnityEngine.Debug.Log("Setting value = " + value);
                this.inputField.text = value;
            }
        }

        public UnityTextInput(string controlPath)
            : base(controlPath)
        {
            this.inputField = GameObject.GetComponent<UnityEngine.UI.InputField>();
            inputField.onValueChanged.AddListener(this.HandleTextChanged);
        }

        private void HandleTextChanged(string value)
        {
            OnTextChanged?.Invoke(this, new TextEventArgs(value));
        }
    }
}
