/*
 * Wraps the UI Text component on the control's GameObject and exposes its text and color.
 */
namespace PelroNia.Common.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UnityLabel : UnityControl
    {
        private readonly Text text;

        public string Text
        {
            // A missing Text component reads as an empty string, never null.
            get => this.text?.text ?? string.Empty;
            set
            {
                // Writes are dropped when the GameObject has no Text component.
                if (this.text != null)
                {
                    this.text.text = value;
                }
            }
        }

        public Color Color
        {
            // Falls back to black when no Text component exists.
            get => this.text?.color ?? Color.black;
            set
            {
                if (this.text != null)
                {
                    this.text.color = value;
                }
            }
        }

        public UnityLabel(string controlPath)
            : base(controlPath)
        {
            this.text = this.GameObject.GetComponent<Text>();
        }
    }
}
