/*
 * Schedules three localized reminder notifications when the app goes to the background, and
 * cancels all pending ones on each focus message.
 */
using UnityEngine;
using System;
using I2.Loc;

public class NotificationsController : MonoBehaviour
{
    string push_1;
    string push_2;
    string push_3;

    void Awake ()
    {
        DontDestroyOnLoad(this.gameObject);

        // Each text is drawn independently from keys Push_0 to Push_3, so two reminders can share
        // the same text.
        push_1 = ScriptLocalization.Get("Push_" + UnityEngine.Random.Range(0, 4), false);
        push_2 = ScriptLocalization.Get("Push_" + UnityEngine.Random.Range(0, 4), false);
        push_3 = ScriptLocalization.Get("Push_" + UnityEngine.Random.Range(0, 4), false);
    }
    
    void OnApplicationFocus()
    {
        UM_NotificationController.instance.CancelAllLocalNotifications();
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
        // Called with false on the way back too: only going to the background schedules them.
        if (!pauseStatus)
        {
            return;
        }
        // Delays are in seconds, and 86400 seconds is one day, so the reminders fall at 1, 7 and
        // 28 days.
        UM_NotificationController.instance.ScheduleLocalNotification("Finger Dodge", push_1, 86400);
        UM_NotificationController.instance.ScheduleLocalNotification("Finger Dodge", push_2, 86400 * 7);
        UM_NotificationController.instance.ScheduleLocalNotification("Finger Dodge", push_3, 86400 * 28);
    }
}
