// Stand-in for the Android local notifications plug-in: keeps the repeating reminders by id in
// memory and logs them; nothing is ever shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class NotificationsAndroid
{
    public class Notification
    {
        public int id;
        public DateTime fireDate;
        public long repeatIntervalMs;
        public string appTitle;
        public string title;
        public string message;
    }

    public static Dictionary<int, Notification> scheduled = new Dictionary<int, Notification>();

    public static void Init()
    {
        Debug.Log("[Notifications] init");
    }

    public static void ClearAll(bool clearShown)
    {
        scheduled.Clear();
        Debug.Log("[Notifications] cleared all");
    }

    /// <summary>
    /// Only kept in the table by id, replacing any earlier one with that id; nothing is scheduled
    /// with Android.
    /// </summary>
    public static void SetRepeatingNotification(int id, DateTime fireDate, long repeatIntervalMs, string appTitle, string title, string message)
    {
        Notification n = new Notification();
        n.id = id;
        n.fireDate = fireDate;
        n.repeatIntervalMs = repeatIntervalMs;
        n.appTitle = appTitle;
        n.title = title;
        n.message = message;
        scheduled[id] = n;
        Debug.Log("[Notifications] #" + id + " at " + fireDate.ToString("ddd yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " every " + repeatIntervalMs + " ms: " + title);
    }
}
