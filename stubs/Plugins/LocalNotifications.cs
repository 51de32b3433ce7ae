// Stand-in for the Ultimate Mobile local notifications plug-in: UM_NotificationController keeps and logs the scheduled notifications. Sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class UM_NotificationController
{
    public static readonly UM_NotificationController instance = new UM_NotificationController();

    readonly List<string> scheduled = new List<string>();

    public void ScheduleLocalNotification(string title, string message, int seconds)
    {
        scheduled.Add(title + ": " + message);
        Debug.Log("[Notification] scheduled in " + seconds + " s: " + title + ": " + message);
    }

    public void CancelAllLocalNotifications()
    {
        Debug.Log("[Notification] cancelled " + scheduled.Count);
        scheduled.Clear();
    }
}
