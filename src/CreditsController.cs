/*
 * Runs the credits screen. It fades in from black, switches the music to the "Credits" playlist,
 * and keeps the current song title on screen. It recolours the scene from the saved player and
 * enemy colours and the inverted-theme flag. Escape or GoToMenu fades out to the menu scene.
 */
using UnityEngine;
using TMPro;
using DarkTonic.MasterAudio;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour {

    public TextMeshProUGUI song;
    public GameObject player;
    public GameObject enemy;
    public GameObject backgroundParticles;
    private PlaylistController controller;
    ParticleSystem[] particles;
    TextMeshPro[] texts;
    TextMeshProUGUI[] textsUI;
    Image[] images;

    void Awake()
    {
        // Fades in from black over 0.5 seconds with no completion action.
        CameraFade.StartAlphaFade(Color.black, true, 0.5f, 0, () => { });
    }

    void Start () {
        controller = GameObject.Find("MusicController").GetComponent<PlaylistController>();
        // The "Credits" playlist is selected and its volume faded up to 1 over 0.5 seconds before
        // the scene is recoloured.
        controller.ChangePlaylist("Credits");
        controller.FadeToVolume(1, 0.5f);
        ColorsChange();
    }

    private void LateUpdate()
    {
        // Done in LateUpdate so the label shows whatever clip the playlist controller chose this
        // frame, including after NextSong.
        song.text = controller.CurrentPlaylistClip.name;
    }

    // Update is called once per frame
    void Update () {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoToMenu();
        }

    }

    public void NextSong()
    {
        controller.PlayNextSong();
    }

    public void GoToMenu()
    {
        // The menu scene loads only when the fade-out finishes, through the completion callback.
        CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0, () => { Application.LoadLevel("Menu"); });
    }

    public void BuyAlbum()
    {
        Application.OpenURL("https://play.google.com/store/music/album/Sample_Artist_Finger_Dodge_Original_Soundtrack?id=Bbvk63nca3edlxqpp67igjhzmsq");
    }

    void ColorsChange()
    {
        Color enemyColor = ObscuredPrefs.GetColor("EnemyColor");

        Color playerColor = ObscuredPrefs.GetColor("PlayerColor");
        Color backgroundParticleColor = new Color(1, 1, 1, 0.4f);

        SpriteRenderer[] enemySr = enemy.GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] playerSr = player.GetComponentsInChildren<SpriteRenderer>();
        ParticleSystem[] enemyParticles = enemy.GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] playerParticles = player.GetComponentsInChildren<ParticleSystem>();
        // These scene-wide lists cover every active particle system, text and image, not only
        // those under the player or enemy.
        particles = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
        texts = FindObjectsOfType(typeof(TextMeshPro)) as TextMeshPro[];
        textsUI = FindObjectsOfType(typeof(TextMeshProUGUI)) as TextMeshProUGUI[];
        images = FindObjectsOfType(typeof(Image)) as Image[];

        // The inverted theme uses a white background and inverts the player, enemy and
        // background-particle colours. Invert then flips every text colour.
        if (ObscuredPrefs.GetBool("Inverted"))
        {
            Camera.main.backgroundColor = Color.white;
            enemyColor = InvertColor(enemyColor);
            playerColor = InvertColor(playerColor);
            backgroundParticleColor = InvertColor(backgroundParticleColor);
            Invert();
        }
        else
        {
            Camera.main.backgroundColor = Color.black;
        }

        foreach (var item in enemySr)
        {
            item.color = enemyColor;
        }

        foreach (var item in playerSr)
        {
            item.color = playerColor;
        }

        // Images get a flat black or white that contrasts with the background, not an inverted
        // copy of their own colour.
        foreach (var image in images)
        {
            if (ObscuredPrefs.GetBool("Inverted"))
            {
                image.color = Color.black;
            }
            else
            {
                image.color = Color.white;
            }
        }

        foreach (var item in enemyParticles)
        {
            item.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", enemyColor);
        }

        foreach (var item in playerParticles)
        {
            item.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", playerColor);
        }

        // Only particle systems whose parent is tagged Background are tinted: translucent white at
        // 0.4 alpha, or black at 0.4 alpha when inverted.
        foreach (var item in particles)
        {
            if (item.transform.parent.tag == "Background")
            {
                item.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", backgroundParticleColor);
            }
        }
    }
    void Invert()
    {
        foreach (var text in texts)
        {
            text.color = InvertColor(text.color);
        }

        foreach (var text in textsUI)
        {
            text.color = InvertColor(text.color);
        }
    }

    /// <summary>
    /// Flips the colour channels and keeps alpha, so (1, 1, 1, 0.4) becomes (0, 0, 0, 0.4).
    /// </summary>
    Color InvertColor(Color color)
    {
        return new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
    }
}
