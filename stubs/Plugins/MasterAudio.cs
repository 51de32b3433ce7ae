// Stand-in for the Master Audio plug-in (DarkTonic.MasterAudio): named playlists of clips, the current clip and a volume, logged. Plays nothing.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class Playlist
    {
        public string playlistName;
        public List<AudioClip> clips = new List<AudioClip>();
    }

    /// <summary>
    /// The playlist named startPlaylistName (else the first) is current from the start, and its first
    /// clip starts at Start, as the plug-in's default does. Volume fades run in Update.
    /// </summary>
    public class PlaylistController : MonoBehaviour
    {
        public List<Playlist> playlists = new List<Playlist>();
        public string startPlaylistName;

        Playlist current;
        int clipIndex = -1;
        AudioClip clip;
        bool playing;
        float volume = 1, logged = 1, fadeFrom, fadeTo, fadeTime, fadeLeft;

        void Start()
        {
            EnsureCurrent();
            Play(0);
        }

        public Playlist CurrentPlaylist { get { EnsureCurrent(); return current; } }
        public string PlaylistName { get { EnsureCurrent(); return current == null ? null : current.playlistName; } }
        /// <summary>The clip playing now, or the last one that played.</summary>
        public AudioClip CurrentPlaylistClip { get { return clip; } }

        public void ChangePlaylist(string playlistName, bool playFirstClip = true)
        {
            Playlist list = playlists.Find(p => p.playlistName == playlistName);
            if (list == null)
            {
                Debug.Log("[MasterAudio] " + name + " has no playlist " + playlistName);
                return;
            }
            current = list;
            clipIndex = -1;
            playing = false;
            if (playFirstClip)
            {
                Play(0);
            }
        }

        /// <summary>The next clip of the current playlist, after the last the first.</summary>
        public void PlayNextSong()
        {
            EnsureCurrent();
            if (current != null && current.clips.Count > 0)
            {
                Play((clipIndex + 1) % current.clips.Count);
            }
        }

        public void TriggerPlaylistClip(string clipName)
        {
            EnsureCurrent();
            int i = current == null ? -1 : current.clips.FindIndex(c => c != null && c.name == clipName);
            if (i < 0)
            {
                Debug.Log("[MasterAudio] " + name + " has no clip " + clipName);
                return;
            }
            Play(i);
        }

        public void StopPlaylist()
        {
            if (playing)
            {
                playing = false;
                Debug.Log("[MasterAudio] " + name + " stops");
            }
        }

        /// <summary>Reaches the volume over that many seconds (at once for 0). A call toward the target
        /// of the running fade lets that fade go on.</summary>
        public void FadeToVolume(float targetVolume, float seconds)
        {
            targetVolume = Mathf.Clamp01(targetVolume);
            if (seconds <= 0)
            {
                fadeLeft = 0;
                SetVolume(targetVolume);
            }
            else if (fadeLeft > 0 ? fadeTo != targetVolume : volume != targetVolume)
            {
                fadeFrom = volume;
                fadeTo = targetVolume;
                fadeTime = fadeLeft = seconds;
            }
        }

        void Update()
        {
            if (fadeLeft > 0)
            {
                fadeLeft -= Time.deltaTime;
                SetVolume(fadeLeft <= 0 ? fadeTo : Mathf.Lerp(fadeTo, fadeFrom, fadeLeft / fadeTime));
            }
        }

        /// <summary>Logs the volume when it settles at a new value.</summary>
        void SetVolume(float v)
        {
            volume = v;
            if (fadeLeft <= 0 && Mathf.Abs(v - logged) > 0.0001f)
            {
                logged = v;
                Debug.Log("[MasterAudio] " + name + " volume " + v.ToString("0.##", CultureInfo.InvariantCulture));
            }
        }

        void Play(int index)
        {
            if (current != null && index < current.clips.Count)
            {
                clipIndex = index;
                clip = current.clips[index];
                playing = true;
                Debug.Log("[MasterAudio] " + name + " plays " + (clip == null ? "nothing" : clip.name) + " (" + current.playlistName + ")");
            }
        }

        void EnsureCurrent()
        {
            if (current == null)
            {
                current = playlists.Find(p => p.playlistName == startPlaylistName) ?? (playlists.Count > 0 ? playlists[0] : null);
            }
        }
    }
}
