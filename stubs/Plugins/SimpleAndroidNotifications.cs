// Stand-in for Simple Android Notifications: sent notices are kept in a static list and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker;
        public bool Sound, Vibrate, Light;
        public string SmallIcon, LargeIcon;
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> Pending = new List<NotificationParams>();

        /// <summary>
        /// This only records and logs; unlike the plug-in, it schedules no Android notification.
        /// </summary>
        public static void SendCustom(NotificationParams p)
        {
            Pending.Add(p);
            Debug.Log("Notification " + p.Id + " in " + p.Delay + ": " + p.Title + " - " + p.Message);
        }

        public static void CancelAll()
        {
            Pending.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
