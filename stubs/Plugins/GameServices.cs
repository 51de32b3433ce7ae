// Stand-in for the Ultimate Mobile / Stan's Assets game services plug-in: a plain sign-in with achievements and leaderboards kept in memory for the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>One object of T for the process: made on first use (and again if destroyed), kept across scene loads.</summary>
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T made;

    public static T instance
    {
        get
        {
            if (made == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                made = go.AddComponent<T>();
            }
            return made;
        }
    }
}

public enum UM_ConnectionState
{
    UNDEFINED,
    CONNECTING,
    CONNECTED,
    DISCONNECTED
}

/// <summary>Connect signs in at once; achievements (0 to 100 %) and best scores live for the process.</summary>
public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;

    internal static UM_ConnectionState state = UM_ConnectionState.DISCONNECTED;
    static readonly SortedDictionary<string, float> achievements = new SortedDictionary<string, float>(StringComparer.Ordinal);
    static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>(StringComparer.Ordinal);

    public UM_ConnectionState ConnectionSate { get { return state; } }
    public void UnlockAchievement(string id) { SetProgress(id, 100); }
    public void IncrementAchievement(string id, float total) { SetProgress(id, total); }
    public float GetAchievementProgress(string id) { return Progress(id, 0); }

    public void Connect()
    {
        state = UM_ConnectionState.CONNECTED;
        Debug.Log("[GameServices] signed in");
        OnPlayerConnected?.Invoke();
    }

    public void SubmitScore(string board, long value)
    {
        long best;
        if (!scores.TryGetValue(board, out best) || value > best)
        {
            scores[board] = value;
        }
        Debug.Log("[GameServices] score " + board + ": " + value + " (best " + scores[board] + ")");
    }

    /// <summary>
    /// Only logs the stored best scores here, as ShowAchievementsUI below only logs the stored
    /// progress; in the plug-in, both calls open the platform's own leaderboards or achievements
    /// screen.
    /// </summary>
    public void ShowLeaderBoardsUI()
    {
        Debug.Log("[GameServices] leaderboards: " + List(scores.Select(p => p.Key + " " + p.Value)));
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("[GameServices] achievements: " + List(achievements.Select(p => p.Key + " " + Percent(p.Value))));
    }

    internal static void SetProgress(string id, float percent)
    {
        percent = Mathf.Clamp(percent, 0, 100);
        if (Progress(id, -1) != percent)
        {
            achievements[id] = percent;
            Debug.Log("[GameServices] achievement " + id + ": " + Percent(percent));
        }
    }

    static float Progress(string id, float missing)
    {
        float p;
        return achievements.TryGetValue(id, out p) ? p : missing;
    }

    static string Percent(float p) { return p.ToString("0.##", CultureInfo.InvariantCulture) + "%"; }
    static string List(IEnumerable<string> items) { return items.Any() ? string.Join(", ", items) : "none"; }
}

/// <summary>The iOS side of the same sign-in and achievement store.</summary>
public static class GameCenterManager
{
    public static bool IsPlayerAuthenticated { get { return UM_GameServiceManager.state == UM_ConnectionState.CONNECTED; } }

    public static void SubmitAchievement(float percent, string achievementId, bool isCompleteNotification)
    {
        UM_GameServiceManager.SetProgress(achievementId, percent);
    }
}
