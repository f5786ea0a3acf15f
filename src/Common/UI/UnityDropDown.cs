/*
 * Wraps a UI Dropdown so options are read and set by their text, and changes arrive as text
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace PelroNia.Common.UI
{
    public class UnityDropDown : UnityControl
    {
        private readonly Dropdown dropdown;

        public string Text
        {
            get
            {
                return dropdown.options[dropdown.value].text;
            }
            // Selects the first option with the given text, or index 0 when none matches. A
            // changed index raises onValueChanged and so OnOptionChanged.
            set
            {
                var option = dropdown.options.FirstOrDefault(o => o.text == value);
                dropdown.value = (option != null) ? dropdown.options.IndexOf(option) : 0;
            }
        }
        public event EventHandler<TextEventArgs> OnOptionChanged;

        public IEnumerable<string> Values
        {
            get => dropdown.options.Select(od => od.text);
            // Replaces the whole option list.
            set => dropdown.options = value.Select(v => new Dropdown.OptionData(v)).ToList();
        }

        public UnityDropDown(string controlPath)
            : base(controlPath)
        {
            dropdown = GameObject.GetComponent<Dropdown>();
            dropdown.onValueChanged.AddListener(HandleValueChanged);
        }

        /// <summary>
        /// value is the new option index, which is looked up for its text.
        /// </summary>
        private void HandleValueChanged(int value)
        {
            var od = dropdown.options[value];
            OnOptionChanged?.Invoke(this, new TextEventArgs(od.text));
        }
    }
}
