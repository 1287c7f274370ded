/*
 * Cancels all pending local notifications when the object wakes, and schedules one reminder
 * notification, due a day later, when the application quits.
 */
using UnityEngine;
using System;

namespace Assets.SimpleAndroidNotifications
{
    public class PauseMenu : MonoBehaviour {
        bool bPaused;
        public GameObject Pause;
        // Use this for initialization
        void Awake()
        {
            NotificationManager.CancelAll();
        }

        /// <summary>
        /// Sets bPaused when the app goes to the background and clears it on the first resume after
        /// that.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (pause)
                bPaused = true;
            
            else if (bPaused)
            {
                bPaused = false;
            }
        }
        

        private void OnApplicationQuit()
        {
            // PUSH ALARM
            NotificationParams notificationParams = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = TimeSpan.FromDays(1),
                Title = Manager<StringMgr>.GetInstance().GetString(154),
                Message = Manager<StringMgr>.GetInstance().GetString(155),
                Ticker = Manager<StringMgr>.GetInstance().GetString(155),
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = "@mipmap/app_smallicon",
                LargeIcon = "app_icon",
            };
            // The Id runs from 0 up to int.MaxValue - 1, since the integer Random.Range excludes
            // its upper bound; the title uses string 154, and the message and ticker both use 155.
            NotificationManager.SendCustom(notificationParams);
        }

        public void OnGUI()
        {
        }
    }
}
