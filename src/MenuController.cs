/*
 * Drives the main menu scene. On start it restores the saved language and applies the saved music
 * and sound volumes to the two tagged playlist controllers. It also switches music to the Menu
 * playlist, fills the stat and settings texts from saved prefs, and may reconnect to the game
 * service. Update re-applies the volumes every frame and answers the back key with an exit dialog.
 * Public methods are button handlers that change language or vibration, fade into other scenes, or
 * open service screens. The connect and disconnect events keep the CanSignIn pref in step with the
 * player, and Start reads that pref to decide whether to reconnect automatically.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using I2.Loc;
using TMPro;
using DarkTonic.MasterAudio;

public class MenuController : MonoBehaviour
{
    PlaylistController musicController;
    PlaylistController soundController;
    public TextMeshPro deaths;
    public TextMeshPro suicides;
    public TextMeshPro gametime;
    public TextMeshPro menuBestScore;
    public TextMeshPro menuLastScore;

    /// <summary>
    /// Filled in Start from the localization manager; ChangeLanguage cycles through it by index.
    /// </summary>
    public static string[] supportedLanguages;

    public TextMeshPro settingsInversionText;
    public TextMeshPro settingsMultiplierText;
    public TextMeshPro settingsLanguageText;

    public TextMeshPro settingsVibrationState;

    public TextMeshPro statsBestScore;

    public TextMeshPro goodBonuses;
    public TextMeshPro badBonuses;

    string url;

    /// <summary>
    /// Index into supportedLanguages of the active language. It stays 0 if Start finds no match, so
    /// the first press of ChangeLanguage then moves to index 1.
    /// </summary>
    int current_language_i;

    void Awake ()
    {
        // Fades in from black when the menu scene opens.
        CameraFade.StartAlphaFade(Color.black, true, 0.5f, 0.0f, () => { });
    }
	
	void Start () 
    {
        // Setting current languages
        LocalizationManager.CurrentLanguageCode = ObscuredPrefs.GetString("CurrentLanguage");

        supportedLanguages = LocalizationManager.GetAllLanguages().ToArray();

        // Finds the saved language's position so ChangeLanguage continues the cycle from it.
        for (int i = 0; i < supportedLanguages.Length; i++) 
        {
            if (LocalizationManager.CurrentLanguage == supportedLanguages[i])
            {
                current_language_i = i;
            }
        }

        musicController = GameObject.FindWithTag("MusicController").GetComponent<PlaylistController>();
        soundController = GameObject.FindWithTag("SoundController").GetComponent<PlaylistController>();

        // The pref is mapped onto a volume from 1 down to 0: a pref of 0 gives 1, -3 gives 0.5,
        // and -6 gives 0.
        float musicVolume = 1.0f - Mathf.Abs(ObscuredPrefs.GetFloat("Music")/-6f);
        float soundVolume = 1.0f - Mathf.Abs(ObscuredPrefs.GetFloat("Sound")/-6f);

        musicController.FadeToVolume(musicVolume, 0);
        soundController.FadeToVolume(soundVolume, 0);

        // Switches only when a different playlist is playing, so the menu playlist is not
        // restarted if it is already on.
        if(musicController.CurrentPlaylist.playlistName != "Menu")
        {
            musicController.ChangePlaylist("Menu", true);
        }

        UpdateTexts();

        TimeSpan ts = TimeSpan.FromSeconds(ObscuredPrefs.GetFloat("GameTime"));
        // Whole hours, so 90000 seconds (25 h) displays as "25 00 00".
        string time = string.Format("{0:D2} {1:D2} {2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
        
        gametime.text = time;
        
        // Both handlers are removed in OnDestroy, so the static events stop calling this menu once
        // it is destroyed.
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        
        // Reconnects on its own only while CanSignIn is set, which the disconnect event clears.
        if(UM_GameServiceManager.instance.ConnectionSate != UM_ConnectionState.CONNECTED && ObscuredPrefs.GetBool("CanSignIn"))
        {
            UM_GameServiceManager.instance.Connect();
        }
    }
    
    void OnPlayerConnected()
    {
        ObscuredPrefs.SetBool("CanSignIn", true);
    }
    
    void OnPlayerDisconnected()
    {
        ObscuredPrefs.SetBool("CanSignIn", false);
    }

    void OnDestroy()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }
	
	void Update ()
    {
        // Re-applied every frame so that changes to the Music and Sound prefs made elsewhere take
        // effect at once.
        float musicVolume = 1.0f - Mathf.Abs(ObscuredPrefs.GetFloat("Music")/-6f);
        float soundVolume = 1.0f - Mathf.Abs(ObscuredPrefs.GetFloat("Sound")/-6f);
        
        musicController.FadeToVolume(musicVolume, 0);
        soundController.FadeToVolume(soundVolume, 0);

        if (Input.GetKeyUp(KeyCode.Escape) && IAPBase.canExit)
        {
            // The dialog opens only while the camera is at x = 0; at any other camera position the
            // back key does nothing here.
            if (Camera.main.transform.position.x == 0)
            {
                MobileNativeDialog dialog = new MobileNativeDialog(ScriptLocalization.Exit_Header, ScriptLocalization.Exit_Message, ScriptLocalization.Yes, ScriptLocalization.No);
                dialog.OnComplete += OnDialogClose;
            }
        }
    }

    void OnDialogClose(MNDialogResult result)
    {
        switch (result)
        {
            case MNDialogResult.YES:
                // Saves the prefs, then ends the process at once.
                ObscuredPrefs.Save();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                break;
            case MNDialogResult.NO:
                break;
        }
    }
    
    public void ChangeLanguage()
    {
        // Steps to the next language, wrapping from the last one back to index 0. The new code is
        // saved so that Start restores it on the next launch.
        current_language_i++;
        
        if(current_language_i >= supportedLanguages.Length)
        {
            current_language_i = 0;
        }
        
        LocalizationManager.CurrentLanguage = supportedLanguages[current_language_i];
        ObscuredPrefs.SetString("CurrentLanguage", LocalizationManager.CurrentLanguageCode);

        UpdateTexts();
    }
    
    // Updating texts on the screen    
    void UpdateTexts()
    {
        menuBestScore.text = ObscuredPrefs.GetFloat("BestScore").ToString("F1");
        menuLastScore.text = ObscuredPrefs.GetFloat("LastScore").ToString("F1");

        statsBestScore.text = ObscuredPrefs.GetFloat("BestScore").ToString("F1");

        deaths.text = ObscuredPrefs.GetInt("Deaths").ToString();
        suicides.text = ObscuredPrefs.GetInt("Suicides").ToString();

        goodBonuses.text = ObscuredPrefs.GetInt("GoodBonusCount").ToString();
        badBonuses.text = ObscuredPrefs.GetInt("BadBonusCount").ToString();

        // Shows the first two characters of the language code, so "en-US" appears as "en".
        settingsLanguageText.text = LocalizationManager.CurrentLanguageCode.Substring(0, 2);

        if(ObscuredPrefs.GetBool("Vibration"))
        {
            settingsVibrationState.text = ScriptLocalization.Enabled;
        }
        else
        {
            settingsVibrationState.text = ScriptLocalization.Disabled;
        }
    }
    
    public void ChangeVibrationState()
    {
        // Flips the saved flag, and vibrates once when it has just been switched on.
        ObscuredPrefs.SetBool("Vibration", !ObscuredPrefs.GetBool("Vibration"));
        
        if(ObscuredPrefs.GetBool("Vibration"))
        {
            settingsVibrationState.text = ScriptLocalization.Enabled;
            Handheld.Vibrate();
        }
        else
        {
            settingsVibrationState.text = ScriptLocalization.Disabled;
        }
    }

    public void StartGame()
    {
        // The scene loads only after the fade-out finishes, through the fade's callback.
        CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0.0f, () => {Application.LoadLevel("Game");});
    }

    public void Credits()
    {
        CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0.0f, () => {Application.LoadLevel("Credits");});
    }

    public void OpenEveryPlay()
    {
        Everyplay.Show();
    }

    public void SecretPlace()
    {
        // The achievement is unlocked only while connected; otherwise the press has no effect.
        if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.UnlockAchievement("secret_place");
        }
    }

    public void ShowLeaderBoards()
    {
        MNP.ShowPreloader(ScriptLocalization.Loading, ScriptLocalization.Loading_Message);
        // Pressing this button counts as opting back in, so Start will reconnect automatically on
        // later launches.
        ObscuredPrefs.SetBool("CanSignIn", true);
        
        // When not connected, only a connection attempt is made and no scores are sent on this
        // press.
        if(UM_GameServiceManager.instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.Connect();
        } 
        else
        {
            // Scores are sent as whole numbers: a BestScore of 12.3 becomes 123, and a GameTime of
            // 90.5 seconds becomes 90500.
            UM_GameServiceManager.instance.SubmitScore("Finger Rush", (long)(ObscuredPrefs.GetFloat("BestScore") * 10));
            UM_GameServiceManager.instance.SubmitScore("Time Killer", (long)(ObscuredPrefs.GetFloat("GameTime") * 1000));
        }

        // The preloader is hidden right after these calls, and the leaderboard screen is requested
        // whether or not a connection has finished.
        MNP.HidePreloader();

        UM_GameServiceManager.instance.ShowLeaderBoardsUI();
    }

    public void ShowAchivments()
    {
        // As with leaderboards, this press opts the player back in. When not connected it only
        // starts a connection and does not open the achievements screen.
        ObscuredPrefs.SetBool("CanSignIn", true);
        if(UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.ShowAchievementsUI();
        } 
        else
        {
            UM_GameServiceManager.instance.Connect();
        }
    }
}
