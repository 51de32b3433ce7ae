// Stand-in for the CameraFade script plug-in: a timed full-screen fade kept as a colour, then its callback. Draws nothing.
using System;
using UnityEngine;

/// <summary>Each fade is a scene object of its own, so a scene load drops an unfinished one.</summary>
public class CameraFade : MonoBehaviour
{
    Color color;
    bool fadeIn;
    float duration, delay, time;
    Action onFinish;

    /// <summary>The screen's cover colour now: from color to clear (fade in) or clear to color (fade out).</summary>
    public Color current;

    public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish)
    {
        CameraFade fade = new GameObject("CameraFade").AddComponent<CameraFade>();
        fade.color = color;
        fade.fadeIn = isFadeIn;
        fade.duration = duration;
        fade.delay = delay;
        fade.onFinish = onFinish;
        fade.current = isFadeIn ? color : new Color(color.r, color.g, color.b, 0);
    }

    void Update()
    {
        if (onFinish == null)
        {
            return;
        }
        time += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp01((time - delay) / duration);
        current = new Color(color.r, color.g, color.b, color.a * (fadeIn ? 1 - t : t));
        if (time >= delay + duration)
        {
            Action done = onFinish;
            onFinish = null;
            Destroy(gameObject);
            done();
        }
    }
}
