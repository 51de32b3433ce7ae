/*
 * Runs first at launch. It fades in, sets the frame rate and screen sleep, counts launches in the
 * Runs pref, and writes default prefs on the first launch before starting the ad and push
 * services. Start then loads the Game scene on the first launch and the Menu scene afterwards,
 * holding the loaded scene back until the fade-out completes. Push payloads that carry a credits
 * value add it to the saved Credits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class PreloaderController : MonoBehaviour {

    private AsyncOperation op;

    void Awake()
    {
        CameraFade.StartAlphaFade(Color.black, true, 0.2f, 0.0f, () => { });

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Runs is incremented before the check below and before Start reads it, so it equals 1
        // throughout the first launch.
        ObscuredPrefs.SetInt("Runs", ObscuredPrefs.GetInt("Runs") + 1);
        
        if(ObscuredPrefs.GetInt("Runs") == 1)
        {
            ObscuredPrefs.SetBool("Vibration", true);
            ObscuredPrefs.SetColor("EnemyColor", new Color32(255, 40, 75, 255));
            ObscuredPrefs.SetColor("PlayerColor", new Color32(40, 131, 255, 255));
            ObscuredPrefs.SetInt("iE", 0);
            ObscuredPrefs.SetInt("iP", 0);
            ObscuredPrefs.SetBool("GameCenter", false);
            ObscuredPrefs.SetInt("Chartboost_Shows", 6);
            ObscuredPrefs.SetBool("NMS1", false);
            ObscuredPrefs.SetBool("NMS2", false);
            ObscuredPrefs.SetInt("BiggestX", 1);
            ObscuredPrefs.SetInt("iM", 0);
            ObscuredPrefs.SetInt("Multipliers", 1);
            ObscuredPrefs.SetFloat("LastScore", 0f);
            ObscuredPrefs.SetFloat("BestScore", 0f);
            ObscuredPrefs.SetBool("Inverted", false);
            ObscuredPrefs.SetInt("Credits", 3);
            ObscuredPrefs.SetBool("isPro", false);
            ObscuredPrefs.SetBool("Pro", false);
            ObscuredPrefs.SetBool("CanSignIn", true);
        }
        
        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
    }
    
    IEnumerator Start()
    {
        if(ObscuredPrefs.GetInt("Runs") == 1)
        {
            op = Application.LoadLevelAsync("Game");
        } else
        {
            op = Application.LoadLevelAsync("Menu");
        }

        // Keeps the loaded scene from activating until the fade callback sets this back to true.
        op.allowSceneActivation = false;

        CameraFade.StartAlphaFade(Color.black, false, 0.5f, 2f, () => { op.allowSceneActivation = true;});

        yield return op;
    }

    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        int creditToGive;
        // Only a "credits" entry that TryGetValue reads as an int is added; any other payload
        // leaves Credits unchanged.
        if(additionalData != null && additionalData.ContainsKey("credits") && additionalData.TryGetValue<int>("credits", out creditToGive)) 
        {
            ObscuredPrefs.SetInt("Credits", ObscuredPrefs.GetInt("Credits") + creditToGive);
        }
    }
}
