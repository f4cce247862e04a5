/*
 * Registers an Android notification channel at start and schedules one local reminder, choosing
 * the Russian or English title and text from the device's system language. Awake publishes the
 * component through the static instance. Start registers the channel under ChannelId, and the
 * sending path reuses that id. A reminder is sent when the app pauses on a mobile platform while
 * the save data says none is scheduled, or when CreateNotification is called directly. Each send
 * sets that save flag, so later pauses don't queue another.
 */
using System;
using Unity.Notifications.Android;
using UnityEngine;

public class NotificationsController : MonoBehaviour
{
    public static NotificationsController instance;

    public string ChannelId;

    /// <summary>
    /// Seconds from the moment of scheduling to the fire time; OnTimeInput can overwrite it.
    /// </summary>
    public int NotificationsDelay;

    public string HeadRus;

    public string HeadEng;

    public string DescriptionRus;

    public string DescriptionEng;

    private void Start()
    {
        InitializeNotivications();
    }

    private void InitializeNotivications()
    {
        AndroidNotificationChannel notificationChannel;
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            notificationChannel = new AndroidNotificationChannel()
            {
                Id = ChannelId,
                Name = HeadRus,
                Importance = Importance.High,
                Description = DescriptionRus,
            };
        }
        else
        {
            notificationChannel = new AndroidNotificationChannel()
            {
                Id = ChannelId,
                Name = HeadEng,
                Importance = Importance.High,
                Description = DescriptionEng,
            };
        }

        AndroidNotificationCenter.RegisterNotificationChannel(notificationChannel);
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Text that doesn't parse leaves the previous delay as it was; e.g. "30" sets 30 seconds,
    /// while "abc" keeps the old value.
    /// </summary>
    public void OnTimeInput(string text)
    {
        var parsedDelay = 0;
        if (Int32.TryParse(text, out parsedDelay))
            NotificationsDelay = parsedDelay;
    }

    public void CreateNotification()
    {
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            CreateNotification(HeadRus, DescriptionRus, DateTime.Now.AddSeconds(NotificationsDelay));
        }
        else
        {
            CreateNotification(HeadEng, DescriptionEng, DateTime.Now.AddSeconds(NotificationsDelay));
        }
    }

    private void CreateNotification(string title, string body, DateTime time)
    {
        var notification = new AndroidNotification();
        notification.Title = title;
        notification.Text = body;
        notification.FireTime = time;
        notification.SmallIcon = "icon_2";
        notification.LargeIcon = "icon_1";

        // All pending and shown notifications are cleared before sending, so only the new reminder
        // is left scheduled by this call.
        AndroidNotificationCenter.CancelAllNotifications();
        AndroidNotificationCenter.CancelAllScheduledNotifications();
        AndroidNotificationCenter.CancelAllDisplayedNotifications();
        AndroidNotificationCenter.SendNotification(notification, ChannelId);

        SaveController.instance.IsNotificationScheduled = true;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause && Application.isMobilePlatform)
        {
            if (!SaveController.instance.IsNotificationScheduled)
            {
                CreateNotification();
            }
        }
    }
}
