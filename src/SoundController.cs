/*
 * Keeps one persistent sound-effect player across scenes and plays game sounds through its
 * AudioSource, with volume derived from the stored Sound setting. Awake keeps the first instance
 * and destroys later duplicates, so the static Instance points at the surviving object.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

using ChartboostSDK;

public class SoundController : MonoBehaviour
{

    public AudioClip death;
    public AudioClip wallbeat;
    public AudioClip swipe;

    public AudioClip bonusTake;

    private static SoundController instance = null;

    public static SoundController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // Sound holds the slider position written by SoundSettingsController; -3 gives 1 - 3/6 =
        // 0.5, 0 gives full volume and -6 gives silence.
        GetComponent<AudioSource>().volume = 1 - Mathf.Abs(ObscuredPrefs.GetFloat("Sound") / -6);
    }

    void FixedUpdate()
    {
        // Re-read every fixed step in the Menu scene so slider drags take effect immediately.
        if (Application.loadedLevelName == "Menu")
        {
            GetComponent<AudioSource>().volume = 1 - Mathf.Abs(ObscuredPrefs.GetFloat("Sound") / -6);
        }
    }

    public void Swipe()
    {
        // All effects share one AudioSource, so starting this clip cuts off any effect still
        // playing.
        if (GetComponent<AudioSource>().clip.name != swipe.name)
        {
            GetComponent<AudioSource>().clip = swipe;
        }
        GetComponent<AudioSource>().Play();
    }

    public void Death()
    {
        if (GetComponent<AudioSource>().clip.name != death.name)
        {
            GetComponent<AudioSource>().clip = death;
        }

        GetComponent<AudioSource>().Play();
    }

    public void Wallbeat()
    {
        if (GetComponent<AudioSource>().clip.name != wallbeat.name)
        {
            GetComponent<AudioSource>().clip = wallbeat;
        }

        GetComponent<AudioSource>().Play();
    }


    public void Bonus()
    {
        // PlayClipAtPoint uses a temporary source at the camera, so the bonus sound overlaps other
        // effects instead of interrupting them.
        AudioSource.PlayClipAtPoint(bonusTake, Camera.main.transform.position, GetComponent<AudioSource>().volume);
    }
}
