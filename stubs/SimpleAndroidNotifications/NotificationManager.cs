// Stands in for the device's notification service (Assets.SimpleAndroidNotifications.NotificationManager): scheduled notifications kept in a list and printed.
using System;
using System.Collections.Generic;
using SmartLocalization;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Message }

    public static class NotificationManager
    {
        public static List<NotificationParams> Scheduled = new List<NotificationParams>();

        public static void InitNotification() { }

        public static void CancelAll()
        {
            Console.WriteLine("[Notification] cancelled " + Scheduled.Count);
            Scheduled.Clear();
        }

        public static void AndroidSetLocalPushs()
        {
            var p = new NotificationParams
            {
                Id = 1,
                Delay = TimeSpan.FromDays(1),
                Title = LanguageManager.Instance.GetTextValue("pushTitle"),
                Message = LanguageManager.Instance.GetTextValue("pushMessage"),
                SmallIcon = NotificationIcon.Message
            };
            p.Ticker = p.Message;
            Scheduled.Add(p);
            Console.WriteLine("[Notification] scheduled in " + p.Delay.TotalHours + "h: " + p.Title + " | " + p.Message);
        }
    }
}
