/*
 * Carries ErrorView's message and an optional callback. Done invokes the callback and does nothing
 * when it is null.
 */
using System;

namespace PelroNia.Rockcrash.Views.Error
{
    public class ErrorViewModel
    {
        private readonly Action done;

        public string ErrorText { get; }

        public ErrorViewModel(string errorText, Action done)
        {
            this.ErrorText = errorText;
            this.done = done;
        }

        public void Done()
        {
            this.done?.Invoke();
        }
    }
}
