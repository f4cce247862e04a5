// Stand-in for Unity's Android notifications package (Unity.Notifications.Android). There is no phone's
// notification centre here: each call prints one line with its values.
using System;

namespace Unity.Notifications.Android
{
    public enum Importance { High }

    public struct AndroidNotificationChannel
    {
        public string Id, Name, Description;
        public Importance Importance;
    }

    public struct AndroidNotification
    {
        public string Title, Text, SmallIcon, LargeIcon;
        public DateTime FireTime;
    }

    public static class AndroidNotificationCenter
    {
        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) =>
            Console.WriteLine($"Notifications: channel {channel.Id} \"{channel.Name}\" ({channel.Importance}): {channel.Description}");

        public static void CancelAllNotifications() => Console.WriteLine("Notifications: cancel all");

        public static void CancelAllScheduledNotifications() => Console.WriteLine("Notifications: cancel scheduled");

        public static void CancelAllDisplayedNotifications() => Console.WriteLine("Notifications: cancel displayed");

        /// <summary>
        /// Nothing fires at FireTime here; with the real package, Android posts the notification at
        /// that time.
        /// </summary>
        public static void SendNotification(AndroidNotification notification, string channelId) =>
            Console.WriteLine($"Notifications: on {channelId} at {notification.FireTime:yyyy-MM-dd HH:mm:ss} \"{notification.Title}\": {notification.Text}");
    }
}
