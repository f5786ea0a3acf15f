/*
 * Decides when to prompt for feedback. The persisted AskForFeedback flag is read once, when the
 * class is first used. Each ShouldAskForFeedback call counts one request.
 */
using PelroNia.Rockcrash.Data;

namespace PelroNia.Rockcrash.Views.Feedback
{
    public class FeedbackManager
    {
        private const int AskAfterRequestCount = 5;

        private static bool askForFeedbackThisSession = false;
        private static int requests = 0;

        static FeedbackManager()
        {
            askForFeedbackThisSession = GameData.Persistent.AskForFeedback;
        }

        public static bool ShouldAskForFeedback()
        {
            requests++;
            // Returns true on exactly the fifth call of the session. The counter only grows, so
            // the prompt comes at most once per session.
            return askForFeedbackThisSession && requests == AskAfterRequestCount;
        }

        public static void DisableFeedback(bool permanently)
        {
            // Switching off only the session flag lets the prompt return in a later session.
            askForFeedbackThisSession = false;
            if (permanently)
            {
                GameData.Persistent.AskForFeedback = false;
                GameData.Persistent.Save();
            }
        }
    }
}
