// Stand-in for the device's user (not a plug-in): the host's hooks that answer the plug-ins' dialogs, close their pages and deliver pushes.
using System;
using System.Collections.Generic;

public static class HostControls
{
    static readonly List<(string[] choices, Action<string> answer)> prompts = new List<(string[], Action<string>)>();
    static readonly List<Action> pages = new List<Action>();

    /// <summary>Answers the most recent waiting dialog or prompt that offers this choice; false if none.</summary>
    public static bool Answer(string choice)
    {
        choice = (choice ?? "").Trim().ToLowerInvariant();
        for (int i = prompts.Count - 1; i >= 0; i--)
        {
            Action<string> answer = prompts[i].answer;
            if (Array.IndexOf(prompts[i].choices, choice) >= 0)
            {
                prompts.RemoveAt(i);
                answer(choice);
                return true;
            }
        }
        return false;
    }

    /// <summary>Closes the most recently opened interstitial or More Apps page; false if none.</summary>
    public static bool Close()
    {
        if (pages.Count == 0)
        {
            return false;
        }
        Action close = pages[pages.Count - 1];
        pages.RemoveAt(pages.Count - 1);
        close();
        return true;
    }

    /// <summary>A push notification with that data (a whole-number text arrives as an int).</summary>
    public static void Push(string key, object value)
    {
        int number;
        OneSignal.Deliver(key, value is string s && int.TryParse(s, out number) ? number : value);
    }

    /// <summary>Plug-ins: waits for one of the choices, then calls answer with it.</summary>
    internal static void Wait(Action<string> answer, params string[] choices)
    {
        prompts.Add((choices, answer));
    }

    /// <summary>Plug-ins: a page on screen until Close.</summary>
    internal static void Open(Action close)
    {
        pages.Add(close);
    }
}
