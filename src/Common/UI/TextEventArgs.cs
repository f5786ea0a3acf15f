/*
 * Carries a single string as event data, fixed at construction.
 */
namespace PelroNia.Common.UI
{
    using System;

    public class TextEventArgs : EventArgs
    {
        public string Text { get; }

        public TextEventArgs(string text)
        {
            Text = text;
        }
    }
}
