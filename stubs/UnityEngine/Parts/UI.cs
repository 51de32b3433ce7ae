// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Cloud.Analytics): Image, Button and UnityAnalytics, kept as state and logged. Draws and sends nothing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>Sends nothing: each call logs a line.</summary>
    public static class UnityAnalytics
    {
        public static void StartSDK(string appId)
        {
            Debug.Log("[Analytics] start " + appId);
        }

        /// <summary>Logs the event and its data as key=value, in the dictionary's order, invariant culture.</summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            IEnumerable<string> pairs = (eventData ?? new Dictionary<string, object>())
                .Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            Debug.Log("[Analytics] " + customEventName + " " + string.Join(", ", pairs));
        }
    }
}
