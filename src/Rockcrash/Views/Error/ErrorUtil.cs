/*
 * Shows a message in the shared ErrorView by setting a new view model with no completion callback
 * and then making the view visible. The Exception overload builds its text from the message, a
 * newline and the stack trace, but it returns at once while Enabled is false.
 */
using System;
using PelroNia.Common.UI;

namespace PelroNia.Rockcrash.Views.Error
{
    public static class ErrorUtil
    {
        private static readonly bool Enabled = false;

        public static void ShowError(string errorText)
        {
            ErrorView errorView = ViewSource.GetSharedView<ErrorView>();
            errorView.ViewModel = new ErrorViewModel(errorText, null);
            errorView.Visible = true;
        }

        public static void ShowError(Exception ex)
        {
            if (!Enabled)
                return;

            string errorText = ex.Message + "\n" + ex.StackTrace;

            ErrorView errorView = ViewSource.GetSharedView<ErrorView>();
            errorView.ViewModel = new ErrorViewModel(errorText, null);
            errorView.Visible = true;
        }
    }
}
