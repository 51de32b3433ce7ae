/*
 * Captures part of the screen and passes it, with a localized best-score message, to a platform
 * share call; it also drives the rate-us prompt and the More Apps overlay. Each public Share
 * method starts the PostScreenshot coroutine with a network key, and the coroutine waits for the
 * frame to finish before reading pixels, then shares and frees the texture. The static
 * GameController.canExit flag is shared with the Chartboost listeners: it is cleared while More
 * Apps is about to show or showing, and set again on close, on failure and in Start. The listeners
 * are bound in OnEnable and unbound in OnDisable, so only enabled instances react to the static
 * events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using ChartboostSDK;
using CodeStage.AntiCheat.ObscuredTypes;

public class SharingController : MonoBehaviour
{

    /// <summary>
    /// Chooses the capture area (a centred band on the menu, the upper half otherwise) and whether
    /// the social object is hidden during capture.
    /// </summary>
    public bool isMenu;

    public GameObject social;


    /// <summary>
    /// Title used only by the Other share path; both strings are refilled on every share.
    /// </summary>
    string share;

    string shareMessage;


    void Start()
    {
        // Caches More Apps for the GameOver location only in the Game scene and only if nothing is
        // cached yet, so ShowMoreApps can display it later.
        if (Application.loadedLevelName == "Game" && !Chartboost.hasMoreApps(CBLocation.GameOver))
        {
            Chartboost.cacheMoreApps(CBLocation.GameOver);
        }
        GameController.canExit = true;
    }

    public void ShareFacebook()
    {
        StartCoroutine(PostScreenshot("Facebook"));
    }

    public void ShareTwitter()
    {
        StartCoroutine(PostScreenshot("Twitter"));
    }

    public void ShareInstagram()
    {
        StartCoroutine(PostScreenshot("Instagram"));
    }

    public void ShareOther()
    {
        StartCoroutine(PostScreenshot("Other"));
    }

    /// <summary>
    /// A key other than the four handled ones still captures and cleans up but shares nothing.
    /// </summary>
    IEnumerator PostScreenshot(string socialVar)
    {
        
        Paparazzi();
        IOSNativeUtility.ShowPreloader();
        if (!isMenu)
        {
            // Hidden so the buttons are not part of the capture; they are restored after sharing.
            social.SetActive(false);
        }
        // Waiting for the end of the frame lets ReadPixels see the fully rendered frame, with the
        // hidden buttons already gone.
        yield return new WaitForEndOfFrame();

        int w;
        int h;
        Rect rect;

        if (isMenu)
        {
            w = Mathf.RoundToInt(Screen.width);
            // Example at 1080x1920: h = round(1920 / 1.9) = 1011, and the rect starts at y = (1920
            // - 1011) / 2 = 454 with integer division, giving a band centred on the screen.
            h = Mathf.RoundToInt(Screen.height / 1.9f);
            rect = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w,h);
        }
        else
        {
            w = Screen.width;
            h = Mathf.RoundToInt(Screen.height / 2f);
            // ReadPixels uses a bottom-left screen origin, so y = h takes the upper half; at 1920
            // pixels high, h = 960 covers rows 960 to 1920.
            rect = new Rect(0, h, w, h);
        }

        Texture2D tex = new Texture2D(w, h, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        share = ScriptLocalization.Sharing;
        // The best score is shown with one decimal, so 12.34 becomes 12.3.
        shareMessage = string.Format(ScriptLocalization.Sharing_Message, ObscuredPrefs.GetFloat("BestScore").ToString("F1"));

        switch (socialVar)
        {
            case "Twitter":
                SPShareUtility.TwitterShare(shareMessage, tex);
                break;
            case "Facebook":
                SPShareUtility.FacebookShare(shareMessage, tex);
                break;
            case "Instagram":
                SPInstagram.instance.Share(tex, shareMessage);
                break;
            case "Other":
                SPShareUtility.ShareMedia(share, shareMessage, tex);
                break;
        }

            // The texture is destroyed right after the share call returns.
            Destroy(tex);
        
        if (!isMenu)
        {
            social.SetActive(true);
        }
        IOSNativeUtility.HidePreloader();
    }


    /// <summary>
    /// With isButton the store page opens directly; otherwise the native prompt shows only while
    /// CanRate is false and no Everyplay recording is running.
    /// </summary>
    public void RateUs(bool isButton)
    {
        if (isButton)
        {
            Application.OpenURL("market://details?id=com.fendalor.fingerdodge");
        }
        else
        {

            if (!ObscuredPrefs.GetBool("CanRate") && !Everyplay.IsRecording())
            {
                MobileNativeRateUs rateUS = new MobileNativeRateUs(ScriptLocalization.RateUs_Header, ScriptLocalization.RateUs_Message, ScriptLocalization.RateUs_Rate, ScriptLocalization.RateUs_Later, ScriptLocalization.RateUs_Never);
                rateUS.SetAppleId("YOUR_APPLE_APP_ID");
                rateUS.SetAndroidAppUrl("market://details?id=com.fendalor.fingerdodge");
                rateUS.Start();
                rateUS.OnComplete += OnRatePopUpClose;
            }
        }
        
    }

    public void ShowMoreApps()
    {

        if (Chartboost.hasMoreApps(CBLocation.GameOver))
        {
            Chartboost.showMoreApps(CBLocation.GameOver);
            // Cleared so the game does not exit while the overlay is up; the close and fail
            // listeners set it back.
            GameController.canExit = false;
        }
    }

    void Paparazzi()
    {
        // The achievement is attempted on every share, only when the game service is connected,
        // and is not retried.
        if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("paparazzi");
        }
    }

    #region Listeners
    void didCacheMoreApps(CBLocation location)
    {

    }

    void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
    {
        GameController.canExit = true;
    }

    void didCloseMoreApps(CBLocation location)
    {
        GameController.canExit = true;
    }

    void didDisplayMoreApps(CBLocation location)
    {
        GameController.canExit = false;
    }

    bool shouldDisplayMoreApps(CBLocation location)
    {
        GameController.canExit = false;
        // Returning true lets Chartboost display the overlay.
        return true;
    }
    #endregion

    #region EnableDisable
    void OnEnable()
    {
        Chartboost.didCacheMoreApps += didCacheMoreApps;
        Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
        Chartboost.didCloseMoreApps += didCloseMoreApps;
        Chartboost.didDisplayMoreApps += didDisplayMoreApps;
        Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
    }

    void OnDisable()
    {
        Chartboost.didCacheMoreApps -= didCacheMoreApps;
        Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
        Chartboost.didCloseMoreApps -= didCloseMoreApps;
        Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
        Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
    }
    #endregion

    // Handle native dialog result
    void OnRatePopUpClose(MNDialogResult result)
    {
        		// RATED and DECLINED set CanRate to true, which stops RateUs from prompting again;
        		// REMIND leaves it false so a later call prompts again.
        		switch(result) {
        		case MNDialogResult.RATED:
                    ObscuredPrefs.SetBool("CanRate", true);
        			Application.OpenURL("market://details?id=com.fendalor.fingerdodge");
        			break;
        		case MNDialogResult.REMIND:
                    ObscuredPrefs.SetBool("CanRate", false);
        			break;
        		case MNDialogResult.DECLINED:
                    ObscuredPrefs.SetBool("CanRate", true);
        			break;
        		}
    }
}
