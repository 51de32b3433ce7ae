// Stand-in for the Heyzap ads plug-in: a blank interstitial that is "shown" until HostControls.Close. Shows no ad.
using System;
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    public static void start(string publisherId, int options)
    {
        Debug.Log("[Heyzap] start " + publisherId);
    }
}

/// <summary>show opens the interstitial; its listener hears "show" on the next frame and "hide" when closed.</summary>
public static class HZInterstitialAd
{
    public delegate void AdDisplayListener(string adState, string adTag);

    static AdDisplayListener listener;
    static Action open;

    public static void setDisplayListener(AdDisplayListener displayListener)
    {
        listener = displayListener;
    }

    public static void show(string tag)
    {
        if (open != null)
        {
            return;
        }
        Action close = null;
        close = () =>
        {
            open = null;
            Debug.Log("[Heyzap] interstitial closed: " + tag);
            listener?.Invoke("hide", tag);
        };
        open = close;
        HostControls.Open(close);
        Debug.Log("[Heyzap] interstitial shown: " + tag);
        Player.Later(() =>
        {
            if (open == close)
            {
                listener?.Invoke("show", tag);
            }
        });
    }
}
