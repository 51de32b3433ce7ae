/*
 * Starts the Unity Analytics SDK with the project's app id when the object starts.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour
{

    void Start()
    {
        UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_APP_ID");
    }
}
