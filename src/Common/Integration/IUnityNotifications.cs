/*
 * Contract for scheduling a local notification after an interval and cancelling scheduled
 * notifications.
 */
namespace PelroNia.Common.Integration
{
    using System;

    public interface IUnityNotifications
    {
        void ScheduleNotification(string title, string text, string smallIconName, string largeIconName, TimeSpan afterInterval);

        void CancelNotifications();
    }
}
