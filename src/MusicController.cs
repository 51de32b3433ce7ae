/*
 * Keeps one music player alive across scenes: the first instance survives scene loads, and later
 * copies destroy themselves. On each scene load it applies the saved music volume and swaps to the
 * clip for the Menu, Game or Credits scene. Playback restarts only when the clip changes.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MusicController : MonoBehaviour
{

    public AudioClip menu;
    public AudioClip credits;
    public AudioClip game;

    static MusicController instance = null;

    public static MusicController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // A second copy, such as when a scene holding this object loads again, is destroyed so
        // that only the first keeps playing.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        GetComponent<AudioSource>().volume = 1.0f - Mathf.Abs(ObscuredPrefs.GetFloat("Music")/-6f);
        GetComponent<AudioSource>().Play();
    }

    void FixedUpdate()
    {
        // Volume follows the pref continuously only in the Menu scene; elsewhere it is set once
        // per scene load.
        if (Application.loadedLevelName == "Menu")
        {
            GetComponent<AudioSource>().volume = 1.0f - Mathf.Abs(ObscuredPrefs.GetFloat("Music")/-6f);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        GetComponent<AudioSource>().volume = 1.0f - Mathf.Abs(ObscuredPrefs.GetFloat("Music")/-6f);

        if (Application.loadedLevelName == "Menu")
        {
            // Clips are compared by name, so moving to a scene whose clip is already playing keeps
            // it going without a restart.
            if (GetComponent<AudioSource>().clip.name != menu.name)
            {
                GetComponent<AudioSource>().clip = menu;
                GetComponent<AudioSource>().Play();
            }
        }
        else if (Application.loadedLevelName == "Game")
        {
            if (GetComponent<AudioSource>().clip.name != game.name)
            {
                GetComponent<AudioSource>().clip = game;
                GetComponent<AudioSource>().Play();
            }
        }
        else if (Application.loadedLevelName == "Credits")
        {
            if (GetComponent<AudioSource>().clip.name != credits.name)
            {
                GetComponent<AudioSource>().clip = credits;
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
