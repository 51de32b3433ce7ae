// Stand-in for the Mobile Native Popups plug-in: dialogs logged as text that wait for the host's answer, and logged preloaders. Shows nothing.
using System;
using UnityEngine;

public enum MNDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED
}

/// <summary>A yes/no dialog, on screen from its creation until HostControls.Answer("yes"|"no").</summary>
public class MobileNativeDialog
{
    public event Action<MNDialogResult> OnComplete;

    public MobileNativeDialog(string title, string message, string yes, string no)
    {
        Debug.Log("[Dialog] " + title + ": " + message + " (" + yes + "/" + no + ")");
        HostControls.Wait(choice =>
        {
            Debug.Log("[Dialog] " + title + " answered " + choice);
            OnComplete?.Invoke(choice == "yes" ? MNDialogResult.YES : MNDialogResult.NO);
        }, "yes", "no");
    }
}

/// <summary>A message with one button, on screen until HostControls.Answer("ok").</summary>
public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        Debug.Log("[Dialog] " + title + ": " + message + " (OK)");
        HostControls.Wait(choice => Debug.Log("[Dialog] " + title + " closed"), "ok");
    }
}

/// <summary>The rate-us prompt, on screen from Start until HostControls.Answer("rate"|"later"|"never").</summary>
public class MobileNativeRateUs
{
    public event Action<MNDialogResult> OnComplete;

    readonly string title, texts;
    string url;

    public MobileNativeRateUs(string title, string message, string rate, string later, string never)
    {
        this.title = title;
        texts = title + ": " + message + " (" + rate + "/" + later + "/" + never + ")";
    }

    public void SetAppleId(string appleId) { }
    public void SetAndroidAppUrl(string appUrl) { url = appUrl; }

    public void Start()
    {
        Debug.Log("[Dialog] " + texts + (string.IsNullOrEmpty(url) ? "" : " for " + url));
        HostControls.Wait(choice =>
        {
            Debug.Log("[Dialog] " + title + " answered " + choice);
            OnComplete?.Invoke(choice == "rate" ? MNDialogResult.RATED : choice == "later" ? MNDialogResult.REMIND : MNDialogResult.DECLINED);
        }, "rate", "later", "never");
    }
}

public static class MNP
{
    public static void ShowPreloader(string title, string message) { Debug.Log("[Preloader] shown: " + title + ": " + message); }
    public static void HidePreloader() { Debug.Log("[Preloader] hidden"); }
}

public static class IOSNativeUtility
{
    public static void ShowPreloader() { Debug.Log("[Preloader] shown"); }
    public static void HidePreloader() { Debug.Log("[Preloader] hidden"); }
}
