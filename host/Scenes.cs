/*
 * Builds the Preloader, Splash and Credits scenes in code: objects come from SceneKit and
 * components are wired through their public fields. Preloader builds the long-lived audio,
 * notification and analytics objects only when no object tagged MusicController exists yet. Those
 * objects are made by Keep, so they survive later scene loads. Credits builds its UI, background
 * and two pieces first, then hands them to CreditsController. CreditsTextChange gets its own title
 * and subtitle texts.
 */
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene files of Preloader, Splash and Credits, made in code.
/// </summary>
static class Scenes
{
    /// <summary>The launch scene; the first load also makes the persistent audio and services.</summary>
    public static void Preloader()
    {
        SceneKit.MainCamera();
        SceneKit.Make("Preloader").AddComponent<PreloaderController>();
        // MasterAudio keeps one playlist controller of each name: a reload of Preloader adds none.
        if (GameObject.FindWithTag("MusicController") == null)
        {
            Persistent();
        }
    }

    /// <summary>
    /// Every object here goes through Keep and so outlives scene changes.
    /// </summary>
    static void Persistent()
    {
        // The MusicController tag is the marker Preloader checks, so renaming it would make each
        // Preloader load build a second full set.
        PlaylistController music = Keep("MusicController", "MusicController").AddComponent<PlaylistController>();
        music.playlists.Add(Playlist("Menu", "Main Theme", "Waiting Room"));
        music.playlists.Add(Playlist("One", "First Steps", "Warm Up"));
        music.playlists.Add(Playlist("Two", "Faster", "Bounce"));
        music.playlists.Add(Playlist("Three", "Overdrive", "No Way Out"));
        music.playlists.Add(Playlist("Credits", "Thank You", "Last Song"));
        // Must equal one of the playlist names added above. Each clip name given to Playlist
        // becomes the name of a SceneKit.Placeholder clip.
        music.startPlaylistName = "Menu";

        PlaylistController sounds = Keep("SoundEffects", "SoundController").AddComponent<PlaylistController>();
        sounds.playlists.Add(Playlist("Sounds", "Swipe", "Death", "Glass Crash", "Good Bonus", "Bad Bonus"));
        sounds.startPlaylistName = "Sounds";

        // Unlike the two playlist objects, this object and the ones below are made with a null
        // tag, so the Preloader tag check does not see them.
        GameObject musicSource = Keep("MusicSource", null);
        MusicController mc = musicSource.AddComponent<MusicController>();
        mc.menu = SceneKit.Placeholder<AudioClip>("menu");
        mc.game = SceneKit.Placeholder<AudioClip>("game");
        mc.credits = SceneKit.Placeholder<AudioClip>("credits");
        // The source starts with the same clip object that is assigned to MusicController.menu.
        musicSource.AddComponent<AudioSource>().clip = mc.menu;

        GameObject soundSource = Keep("SoundSource", null);
        SoundController sc = soundSource.AddComponent<SoundController>();
        sc.death = SceneKit.Placeholder<AudioClip>("death");
        sc.wallbeat = SceneKit.Placeholder<AudioClip>("wallbeat");
        sc.swipe = SceneKit.Placeholder<AudioClip>("swipe");
        sc.bonusTake = SceneKit.Placeholder<AudioClip>("bonusTake");
        // The sound source starts on the swipe clip.
        soundSource.AddComponent<AudioSource>().clip = sc.swipe;

        Keep("Notifications", null).AddComponent<NotificationsController>();
        Keep("Analytics", null).AddComponent<UnityAnalyticsIntegration>();
    }

    /// <summary>
    /// Makes the object at 0, 0 with no parent and the given tag, then marks it DontDestroyOnLoad.
    /// </summary>
    static GameObject Keep(string name, string tag)
    {
        GameObject go = SceneKit.Make(name, null, 0, 0, tag);
        Object.DontDestroyOnLoad(go);
        return go;
    }

    /// <summary>
    /// Makes one placeholder clip per name, in the given order. For example, Playlist("One", "First
    /// Steps", "Warm Up") gives a list named "One" with two clips. With no clip names the playlist
    /// is empty.
    /// </summary>
    static Playlist Playlist(string name, params string[] clips)
    {
        Playlist list = new Playlist();
        list.playlistName = name;
        foreach (string clip in clips)
        {
            list.clips.Add(SceneKit.Placeholder<AudioClip>(clip));
        }
        return list;
    }

    /// <summary>The splash movie, then Menu.</summary>
    public static void Splash()
    {
        SceneKit.MainCamera();
        SceneKit.Make("SplashScreen").AddComponent<SplashScreen>().splashAdress = "splash.mp4";
    }

    /// <summary>The soundtrack scene: song title, the two pieces, credit texts, buttons.</summary>
    public static void Credits()
    {
        SceneKit.MainCamera();
        Transform canvas = SceneKit.Make("Canvas").transform;
        TextMeshProUGUI song = SceneKit.UIText("Song", canvas);
        // Each button gets only an Image; nothing here wires a click handler.
        foreach (string button in new[] { "NextButton", "BackButton", "AlbumButton" })
        {
            SceneKit.Make(button, canvas).AddComponent<Image>();
        }

        // The background is tagged Background and carries the two particle systems and
        // RandomColor. CreditsController also holds this object.
        GameObject background = SceneKit.Make("BackgroundParticles", null, 0, 0, "Background");
        SceneKit.Particles("Dust", background.transform);
        SceneKit.Particles("Stars", background.transform);
        background.AddComponent<RandomColor>();

        CreditsController credits = SceneKit.Make("CreditsController").AddComponent<CreditsController>();
        credits.song = song;
        // The two pieces sit at x -1.5 and 1.5, both at y -2, with no parent. Only the player's
        // ring is mirrored.
        credits.player = Piece("Player", null, -1.5f, -2, true);
        credits.enemy = Piece("Enemy", null, 1.5f, -2, false);
        credits.backgroundParticles = background;

        CreditsTextChange change = SceneKit.Make("CreditsText", null, 0, 3).AddComponent<CreditsTextChange>();
        change.titleText = SceneKit.Text("Title", change.transform, "Credits", 0, 0.5f);
        change.subTitleText = SceneKit.Text("SubTitle", change.transform, "Original Soundtrack", 0, -0.5f);
        // Title and subtitle entries pair by index, so both arrays need the same length, four
        // here.
        change.title = new[] { "Music", "Game Design", "Programming", "Thank You" };
        change.subTitle = new[] { "Sample Artist", "Sample Studio", "Sample Studio", "for playing" };
        change.duration = 5;
    }

    /// <summary>A player or enemy piece with a spinning ring and a trail of particles.</summary>
    public static GameObject Piece(string name, Transform parent, float x, float y, bool mirror)
    {
        // The root sits at x, y under parent. Its children are named with the piece name as
        // prefix: for "Player" they are PlayerBody, PlayerRing and PlayerTrail.
        GameObject piece = SceneKit.Make(name, parent, x, y);
        SceneKit.Sprite(name + "Body", piece.transform);
        SpriteRenderer ring = SceneKit.Sprite(name + "Ring", piece.transform);
        // Only the ring spins, at speed 1; mirror is passed to Rotation unchanged.
        Rotation rotation = ring.gameObject.AddComponent<Rotation>();
        rotation.speed = 1;
        rotation.mirror = mirror;
        SceneKit.Particles(name + "Trail", piece.transform);
        return piece;
    }
}
