// Stand-in for the OneSignal push plug-in: keeps the app's handler and hands it the pushes that come from HostControls.Push. Receives nothing.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    static NotificationReceived handler;

    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationReceived)
    {
        handler = notificationReceived;
        Debug.Log("[OneSignal] init " + appId);
    }

    /// <summary>HostControls.Push: a notification while the app is open, with one data entry.</summary>
    internal static void Deliver(string key, object value)
    {
        Debug.Log("[OneSignal] push " + key + "=" + System.Convert.ToString(value, CultureInfo.InvariantCulture));
        handler?.Invoke("push", new Dictionary<string, object> { { key, value } }, true);
    }
}
