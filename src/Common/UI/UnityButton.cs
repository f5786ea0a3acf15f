/*
 * Wraps a UI Button, on top of UnityImage, as a control with a label and a press event. Each
 * constructor hooks the button's onClick to Invoke and takes the label from the first direct child
 * holding a Text component.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Object = UnityEngine.Object;

namespace PelroNia.Common.UI
{
    public class UnityButton : UnityImage
    {
        private readonly Button button;
        private readonly Text text;

        public string Text
        {
            get => text.text;
            set => text.text = value;
        }
        public bool Enabled
        {
            get => button.interactable;
            set => button.interactable = value;
        }

        public event EventHandler<EventArgs> OnPress;

        public UnityButton(string controlPath)
            : base(controlPath)
        {
            button = GameObject.GetComponent<Button>();
            button.onClick.AddListener(Invoke);

            // If no direct child has a Text, text is left null.
            foreach (var child in GameObject.GetChildren())
            {
                text = child.GetComponent<Text>();
                if (text != null)
                {
                    break;
                }
            }
        }

        public UnityButton(GameObject gameObject)
            : base(gameObject)
        {
            button = GameObject.GetComponent<Button>();
            button.onClick.AddListener(Invoke);

            foreach (var child in GameObject.GetChildren())
            {
                text = child.GetComponent<Text>();
                if (text != null)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Hides the base Clone so the copy comes back wrapped as a UnityButton with its own
        /// onClick hook.
        /// </summary>
        public new UnityButton Clone()
        {
            var newGameObject = Object.Instantiate(GameObject);
            return new UnityButton(newGameObject);
        }

        /// <summary>
        /// Clearing the EventSystem selection after the press keeps the button from staying
        /// selected. A selected button would otherwise make SpecialInput.IsUISelected block key
        /// input.
        /// </summary>
        private void Invoke()
        {
            OnPress?.Invoke(this, EventArgs.Empty);
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
