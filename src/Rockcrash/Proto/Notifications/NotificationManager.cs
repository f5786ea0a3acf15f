namespace PelroNia.Rockcrash.Proto.Notifications
{
	using System;
	using System.Linq;
	using Common.Integration;
	using Data;
	using static Data.GameData.PersistentData;

	public static class NotificationManager
	{
		/// <summary>
		/// Cancelling first leaves at most one scheduled reminder after each refresh.
		/// </summary>
		public static void RefreshNotifications()
		{
			// start from scratch
			UnityInterop.Notifications.CancelNotifications();

			UpdatePlaySessions();
			SetNextNotification();

		}

		private static void SetNextNotification()
		{
			var sessions = GameData.Persistent.Sessions;

			/*
			 * Basic algorithm that doesn't handle any erratic schedule.
			 * 
			 * Calculates the average time between sessions and schedules
			 * the next notification that many whole days ahead, plus one:
			 * 
			 * days = floor(average_seconds / 86,400) + 1
			 */
			var resultDay = 3;

			// With fewer than two sessions there is no interval to average, so the default of 3
			// days stands.
			if (sessions.Count > 1)
			{
				var firstSession = sessions.Min(s => s.StartTime);
				var lastSession = sessions.Max(s => s.StartTime);

				// This is the mean gap between sessions. For example, 4 sessions spread over 6
				// days give 2 days each, so the reminder is set 3 days ahead.
				var meanGapSeconds = (lastSession - firstSession).TotalSeconds / (sessions.Count - 1);
				var meanGapDays = meanGapSeconds / (60 * 60 * 24);

				resultDay = (int)meanGapDays + 1;
			}

			UnityInterop.Notifications.ScheduleNotification(
				"Rockcrash",
				"Don't forget to collect all the gems!",
				"notification_small",
				"notification_large",
				TimeSpan.FromDays(resultDay));
		}

		private static void UpdatePlaySessions()
		{
			// Only sessions from the last 30 days count. The new session is added after pruning,
			// so the list is never empty when saved.
			var thirtyDaysAgo = DateTime.Now - TimeSpan.FromDays(30);
			GameData.Persistent.Sessions.RemoveAll(s => s.StartTime <= thirtyDaysAgo);
			GameData.Persistent.Sessions.Add(new PlaySession { StartTime = DateTime.Now });
			GameData.Persistent.Save();
		}
	}
}
