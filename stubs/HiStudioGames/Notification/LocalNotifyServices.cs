// Stands in for the HiStudioGames SDK: local notifications, kept in a list and printed instead of posted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HiStudioGames.Notification
{
    public static class LocalNotifyServices
    {
        public class LocalNotify
        {
            public int Id;
            public string Body;
            public int DayCount;
            public int Hour;
            public int Minute;
        }

        private const string RequestShownKey = "HiStudioGames_LocalNotifyRequestShown";

        /// <summary>
        /// Reschedules the delegate's notifications whenever the app goes to the background.
        /// </summary>
        private class PauseListener : MonoBehaviour
        {
            private void OnApplicationPause(bool pause)
            {
                if (pause)
                    Reschedule();
            }
        }

        private static ILocalNotifyDelegate notifyDelegate;
        private static PauseListener listener;
        private static readonly List<LocalNotify> notifications = new List<LocalNotify>();

        /// <summary>
        /// What is scheduled now.
        /// </summary>
        public static IReadOnlyList<LocalNotify> Scheduled { get { return notifications; } }

        /// <summary>
        /// Cancels what is scheduled and, while the delegate's notifications are enabled, lets it schedule them again;
        /// the same happens each time the app goes to the background.
        /// </summary>
        public static void Init(ILocalNotifyDelegate notifyDelegate)
        {
            LocalNotifyServices.notifyDelegate = notifyDelegate;
            if (listener == null)
            {
                listener = new GameObject("LocalNotifyServices").AddComponent<PauseListener>();
                UnityEngine.Object.DontDestroyOnLoad(listener.gameObject);
            }
            Reschedule();
        }

        private static void Reschedule()
        {
            if (notifications.Count > 0)
                Console.WriteLine("[Notify] cleared " + notifications.Count);
            notifications.Clear();
            if (notifyDelegate.LocalNotifyEnabled > 0)
                notifyDelegate.AddAllNotifications();
        }

        public static bool IsRegisterLocalRequestShown()
        {
            return PlayerPrefs.GetInt(RequestShownKey, 0) > 0;
        }

        /// <summary>
        /// Asks the player once for permission; the stand-in player always allows.
        /// </summary>
        public static void RegisterLocal(Action<bool> callback)
        {
            PlayerPrefs.SetInt(RequestShownKey, 1);
            Console.WriteLine("[Notify] permission asked: allowed");
            callback?.Invoke(true);
        }

        public static void AddNotification(string title, string body, string action, string message, int notifyId, int dayCount, int hour, int minute, NotifyRepeatMode repeatMode, string notifySource)
        {
            notifications.RemoveAll(t => t.Id == notifyId);
            notifications.Add(new LocalNotify { Id = notifyId, Body = body, DayCount = dayCount, Hour = hour, Minute = minute });
            Console.WriteLine(string.Format("[Notify] #{0} in {1} day(s) at {2:00}:{3:00}: {4} - {5}", notifyId, dayCount, hour, minute, title, body));
        }
    }
}
