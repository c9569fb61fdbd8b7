// Stand-in for the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications
// NotificationManager and NotificationIcon): local notifications are recorded in Scheduled, not
// delivered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    /// <summary>One notification scheduled with NotificationManager.Send.</summary>
    public class ScheduledNotification
    {
        public int Id;
        public string Message;
    }

    public static class NotificationManager
    {
        /// <summary>Notifications scheduled and not cancelled, in the order sent.</summary>
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
        static int nextId = 1;

        static NotificationManager() { Engine.Resetting += () => { Scheduled.Clear(); nextId = 1; }; }

        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var n = new ScheduledNotification { Id = nextId++, Message = message };
            Scheduled.Add(n);
            Engine.Output("[device] notification in " + delay.TotalDays + " days: \"" + title + "\" \"" + message + "\"");
            return n.Id;
        }

        /// <summary>Cancels every scheduled notification.</summary>
        public static void CancelAll() => Scheduled.Clear();

        /// <summary>Removes notifications already shown (none are ever shown here).</summary>
        public static void CancelAllDisplayed() { }
    }
}
