// Stand-in for the Unity engine (UnityEngine): Animator, Animation, AudioSource, AudioClip and Handheld, kept as state and logged. Plays nothing.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Remembers its parameters and speed; runs no animation. SetTrigger logs.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public float speed { get; set; } = 1;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Debug.Log("[Animator] " + gameObject.name + ": " + name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        protected internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            parameters = new Dictionary<string, bool>(parameters);
        }
    }

    /// <summary>Plays nothing, so it is never playing.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying => false;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Keeps its clip and volume (0 to 1, default 1); Play logs the clip.</summary>
    public class AudioSource : Behaviour
    {
        float level = 1;

        public AudioClip clip { get; set; }

        public float volume
        {
            get { return level; }
            set { level = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            Debug.Log("[AudioSource] " + gameObject.name + " plays " + ClipName(clip) + " at volume " + Format(volume));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            Debug.Log("[AudioSource] one shot " + ClipName(clip) + " at volume " + Format(volume));
        }

        static string ClipName(AudioClip clip)
        {
            return clip != null ? clip.name : "no clip";
        }

        static string Format(float volume)
        {
            return volume.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    /// <summary>The phone's features: each logs a line.</summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("[Handheld] vibrate");
        }

        /// <summary>Logs the movie; it has ended when this returns.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("[Handheld] movie " + path);
            return true;
        }
    }
}
