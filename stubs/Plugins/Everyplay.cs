// Stand-in for the Everyplay replay recording plug-in: recording and face-cam state, kept and logged. Records nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event Action<bool> FaceCamRecordingPermission;

    static bool recording, paused, faceCam, faceCamPermitted;
    static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    /// <summary>
    /// This stub always answers true; the real Everyplay reports whether the device supports
    /// recording.
    /// </summary>
    public static bool IsRecordingSupported() { return true; }
    /// <summary>True while recording and not paused.</summary>
    public static bool IsRecording() { return recording && !paused; }
    public static bool IsPaused() { return recording && paused; }
    public static bool FaceCamIsSessionRunning() { return faceCam; }
    public static void SetMetadata(string key, object value) { metadata[key] = value; }
    public static void Show() { Debug.Log("[Everyplay] shown"); }

    public static void StartRecording()
    {
        if (!recording)
        {
            recording = true;
            paused = false;
            Debug.Log("[Everyplay] recording started");
            RecordingStarted?.Invoke();
        }
    }

    public static void StopRecording()
    {
        if (recording)
        {
            recording = false;
            paused = false;
            Debug.Log("[Everyplay] recording stopped");
            RecordingStopped?.Invoke();
        }
    }

    public static void PauseRecording() { SetPaused(true); }
    public static void ResumeRecording() { SetPaused(false); }

    static void SetPaused(bool pause)
    {
        if (recording && paused != pause)
        {
            paused = pause;
            Debug.Log("[Everyplay] recording " + (pause ? "paused" : "resumed"));
        }
    }

    /// <summary>Starts a session only once the face cam permission was granted.</summary>
    public static void FaceCamStartSession()
    {
        if (faceCamPermitted)
        {
            SetFaceCam(true);
        }
    }

    public static void FaceCamStopSession() { SetFaceCam(false); }

    static void SetFaceCam(bool on)
    {
        if (faceCam != on)
        {
            faceCam = on;
            Debug.Log("[Everyplay] face cam session " + (on ? "started" : "stopped"));
        }
    }

    public static void FaceCamSetAudioOnly(bool audioOnly)
    {
        Debug.Log("[Everyplay] face cam audio only: " + (audioOnly ? "on" : "off"));
    }

    public static void FaceCamSetPreviewVisible(bool visible)
    {
        Debug.Log("[Everyplay] face cam preview: " + (visible ? "on" : "off"));
    }

    /// <summary>Waits for HostControls.Answer("yes"|"no"), then raises FaceCamRecordingPermission.</summary>
    public static void FaceCamRequestRecordingPermission()
    {
        Debug.Log("[Everyplay] face cam permission asked (yes/no)");
        HostControls.Wait(choice =>
        {
            faceCamPermitted = choice == "yes";
            Debug.Log("[Everyplay] face cam permission " + (choice == "yes" ? "granted" : "denied"));
            FaceCamRecordingPermission?.Invoke(choice == "yes");
        }, "yes", "no");
    }

    public static void ShowSharingModal()
    {
        Debug.Log("[Everyplay] sharing replay: " + string.Join(", ", metadata.Select(p => p.Key + "=" + p.Value)));
    }
}

/// <summary>The face cam's settings component; holds nothing here.</summary>
public class EveryplayFaceCamSettings : MonoBehaviour
{
}
