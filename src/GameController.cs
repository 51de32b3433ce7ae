/*
 * Runs the game scene's setup and menu actions. Start reads the stored enemy and player colors,
 * optionally switches the whole scene to an inverted palette, paints the enemy, player and
 * background particles, shows the saved score multiplier, and on the first run may sign in to the
 * game service. The multiplier index iM and the stored Multipliers value are kept in step through
 * ObscuredPrefs, and CharacterControllerScript.xScoreValue is updated with them when the
 * multiplier changes. Other methods, called from buttons or Update, leave to the menu, restart,
 * show leaderboards or achievements, and play the Custom_Show animation.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System.Linq;
using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Constant IDs for achievements and leaderboards.
/// </summary>
public class GameInfoData
{
    public const string achievementHellYeah = "YOUR_ACHIEVEMENT_ID_HELL_YEAH";
    public const string achievementLikeABoss = "YOUR_ACHIEVEMENT_ID_LIKE_A_BOSS";
    public const string achievementWhosYourDaddy = "YOUR_ACHIEVEMENT_ID_WHOS_YOUR_DADDY";
    public const string achievementImYourDaddy = "YOUR_ACHIEVEMENT_ID_IM_YOUR_DADDY";
    public const string achievementYesBossImOnTheMic = "YOUR_ACHIEVEMENT_ID_YES_BOSS_IM_ON_THE_MIC";
    public const string achievementJustALittleHarder = "YOUR_ACHIEVEMENT_ID_JUST_A_LITTLE_HARDER";
    public const string achievementFingerMaster = "YOUR_ACHIEVEMENT_ID_FINGER_MASTER";
    public const string achievementHuhTooSimple = "YOUR_ACHIEVEMENT_ID_HUH_TOO_SIMPLE";
    public const string achievementFuuuuuuuu = "YOUR_ACHIEVEMENT_ID_FUUUUUUUU";
    public const string achievementItsJustABeginning = "YOUR_ACHIEVEMENT_ID_ITS_JUST_A_BEGINNING";
    public const string achievementOhGod = "YOUR_ACHIEVEMENT_ID_OH_GOD";
    public const string achievementZen = "YOUR_ACHIEVEMENT_ID_ZEN";
    public const string achievementInteger = "YOUR_ACHIEVEMENT_ID_INTEGER";
    public const string achievement2048 = "YOUR_ACHIEVEMENT_ID_2048";
    public const string achievementXman = "YOUR_ACHIEVEMENT_ID_XMAN";
    public const string achievementDuet = "YOUR_ACHIEVEMENT_ID_DUET";
    public const string achievementSecretPlace = "YOUR_ACHIEVEMENT_ID_SECRET_PLACE";

    public const string leaderboardFingerRush = "YOUR_LEADERBOARD_ID_FINGER_RUSH";
    public const string leaderboardTimeKiller = "YOUR_LEADERBOARD_ID_TIME_KILLER";
}

public class GameController : MonoBehaviour
{
    public enum GameStates { Preparation, Game, Revive, GameOver }
    public GameStates GameState = GameStates.Preparation;

    public GameObject player, enemy;
    public ParticleSystem backgroundEnemyParticles, backgroundPalayerParticles;
    TextMeshPro[] texts;
    TextMeshProUGUI[] textsUI;
    Image[] images;
    SpriteRenderer[] sprites;

    public static bool canExit = true;
    bool canRateUs;

    public TextMeshProUGUI multiplierText;

    public List<int> multipliers;
    int iM;

    public Animator CanvasAnimator;

    void Awake()
    {
        CameraFade.StartAlphaFade(Color.black, true, 0.1f, 0, () => { });
    }

    public void RecalculateX()
    {
        int a = ObscuredPrefs.GetInt("Multipliers");
        // Picks the list entry nearest the stored value; on a tie the later entry wins, since the
        // earlier is kept only when strictly nearer. Aggregate throws on an empty list.
        int closest = multipliers.Aggregate((x, y) => Math.Abs(x - a) < Math.Abs(y - a) ? x : y);
        int closestIndex = multipliers.IndexOf(closest);
        // Only changes the value when the stored one is not in the list. It then steps one entry
        // lower if the nearest one is at or above BiggestX, and saves the result. The index that
        // labels the next round is saved either way.
        if (!multipliers.Contains(a))
        {
            // E.g. multipliers 1, 2, 4, 8 and stored 5: distances 4, 3, 1, 3 pick 4 at index 2;
            // with BiggestX 4 or less the index drops to 1, so x2 is shown, applied and saved.
            if (closestIndex > 0 && closest >= ObscuredPrefs.GetInt("BiggestX"))
            {
                closestIndex--;
            }
            multiplierText.text = "x" + multipliers[closestIndex];
            CharacterControllerScript.xScoreValue = multipliers[closestIndex];
            ObscuredPrefs.SetInt("Multipliers", multipliers[closestIndex]);
        }
        ObscuredPrefs.SetInt("iM", closestIndex);
    }

    // Use this for initialization
    void Start()
    {
        canExit = true;
        Color enemyColor = ObscuredPrefs.GetColor("EnemyColor");
        Color playerColor = ObscuredPrefs.GetColor("PlayerColor");

        // Background particles use the enemy and player colors at 0.6 alpha, unless the palette is
        // inverted, where the full inverted colors are used instead.
        Color backgroundEColor = new Color(enemyColor.r, enemyColor.g, enemyColor.b, 0.6f);
        Color backgroundPColor = new Color(playerColor.r, playerColor.g, playerColor.b, 0.6f);

        iM = ObscuredPrefs.GetInt("iM");

        SpriteRenderer[] srsEnemy = enemy.GetComponentsInChildren<SpriteRenderer>();
        SpriteRenderer[] srsPlayer = player.GetComponentsInChildren<SpriteRenderer>();
        ParticleSystem[] psEnemy = enemy.GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] psPlayer = player.GetComponentsInChildren<ParticleSystem>();

        // FindObjectsOfTypeAll also returns inactive objects and loaded assets, so Invert recolors
        // hidden UI too.
        texts = Resources.FindObjectsOfTypeAll(typeof(TextMeshPro)) as TextMeshPro[];
        textsUI = Resources.FindObjectsOfTypeAll(typeof(TextMeshProUGUI)) as TextMeshProUGUI[];
        sprites = Resources.FindObjectsOfTypeAll(typeof(SpriteRenderer)) as SpriteRenderer[];
        images = Resources.FindObjectsOfTypeAll(typeof(Image)) as Image[];

        if (ObscuredPrefs.GetBool("Inverted"))
        {
            Camera.main.backgroundColor = Color.white;

            enemyColor = InvertColor(enemyColor);
            playerColor = InvertColor(playerColor);
            backgroundEColor = enemyColor;
            backgroundPColor = playerColor;

            // Invert runs before the loops below, so the enemy and player sprites end up with the
            // inverted stored colors rather than an inversion of what they held.
            Invert();
        }
        else
        {
            Camera.main.backgroundColor = Color.black;
        }

        foreach (SpriteRenderer sr in srsEnemy)
        {
            sr.color = enemyColor;
        }

        foreach (SpriteRenderer sr in srsPlayer)
        {
            sr.color = playerColor;
        }

        foreach (ParticleSystem ps in psEnemy)
        {
            ps.GetComponent<Renderer>().material.SetColor("_Color", enemyColor);
        }

        foreach (ParticleSystem ps in psPlayer)
        {
            ps.GetComponent<Renderer>().material.SetColor("_Color", playerColor);
        }

        backgroundEnemyParticles.GetComponent<Renderer>().material.SetColor("_Color", backgroundEColor);
        backgroundPalayerParticles.GetComponent<Renderer>().material.SetColor("_Color", backgroundPColor);
        // true only displays the multiplier at the saved index; it neither advances nor saves it.
        ChangeMultiplier(true);
        // Sign-in is tried automatically only when Runs is 1, the service is not connected and
        // CanSignIn was set before; the two handlers keep CanSignIn matching the connection.
        if (ObscuredPrefs.GetInt("Runs") == 1)
        {
            UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

            if (UM_GameServiceManager.instance.ConnectionSate != UM_ConnectionState.CONNECTED
                && ObscuredPrefs.GetBool("CanSignIn"))
            {
                UM_GameServiceManager.instance.Connect();
            }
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
        // Removing handlers that were never added, as on later runs, has no effect.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }

    public void Invert()
    {
        foreach (TextMeshPro tx in texts)
        {
            tx.color = InvertColor(tx.color);
        }

        foreach (TextMeshProUGUI tx in textsUI)
        {
            tx.color = InvertColor(tx.color);
        }

        foreach (Image sr in images)
        {
            // Images and sprites tagged NoColor keep their colors; texts have no such exception.
            if (sr.tag != "NoColor")
            {
                sr.color = InvertColor(sr.color);
            }
        }
        foreach (SpriteRenderer sr in sprites)
        {
            if (sr.tag != "NoColor")
            {
                sr.color = InvertColor(sr.color);
            }
        }
    }

    void Update()
    {
        // Escape leads to the menu only when no round is running, canExit and IAPBase.canExit are
        // true and no ad is shown.
        if (Input.GetKeyDown(KeyCode.Escape) && canExit && !CharacterControllerScript.gameIsRunning && IAPBase.canExit && !AdsController.adIsShown)
        {
            GoMenu();
        }
    }

    Color InvertColor(Color color)
    {
        // Each color channel becomes 1 minus itself and alpha is kept, so (0.2, 0.5, 1) becomes
        // (0.8, 0.5, 0).
        return new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
    }

    public void GoMenu()
    {
        // The menu scene is loaded from the fade's completion callback, so it waits for the black
        // fade to finish; Restart reloads Game at once.
        CameraFade.StartAlphaFade(Color.black, false, 0.5f, 0, () => { Application.LoadLevel("Menu"); });
    }

    public void Restart()
    {
        Application.LoadLevel("Game");
    }

    //Leaderboards and Achivments
    public void ShowLeaderBoards()
    {
        MNP.ShowPreloader(I2.Loc.ScriptLocalization.Loading, I2.Loc.ScriptLocalization.Loading_Message);
        // Setting CanSignIn here allows the automatic connection in Start.
        ObscuredPrefs.SetBool("CanSignIn", true);

        if (UM_GameServiceManager.instance.ConnectionSate != UM_ConnectionState.CONNECTED)
            UM_GameServiceManager.instance.Connect();
        else
        {
            //Submit scores forcibly
            UM_GameServiceManager.instance.SubmitScore("Finger Rush", (long)(ObscuredPrefs.GetFloat("BestScore") * 10));
            // Scores are sent as longs after scaling, dropping the fraction: BestScore 12.34 gives
            // 123 and GameTime 45.6789 gives 45678.
            UM_GameServiceManager.instance.SubmitScore("Time Killer", (long)(ObscuredPrefs.GetFloat("GameTime") * 1000));
        }
        // The preloader is hidden in the same call, right after any connect or submit request is
        // made.
        MNP.HidePreloader();
        UM_GameServiceManager.instance.ShowLeaderBoardsUI();
    }
    public void ShowAchivments()
    {
        ObscuredPrefs.SetBool("CanSignIn", true);

        if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
            UM_GameServiceManager.instance.ShowAchievementsUI();
        else
            UM_GameServiceManager.instance.Connect();
    }

    public void CustomShow()
    {
        CanvasAnimator.SetTrigger("Custom_Show");
    }

    public void ChangeMultiplier(bool OnStart)
    {
        if (OnStart)
        {
            multiplierText.text = "x" + multipliers[iM];
        }
        else
        {
            // Steps to the next multiplier and wraps: with four entries, index 3 goes to 0. The
            // index and value are saved together so the next scene start shows the same one.
            iM++;
            if (iM == multipliers.Count)
            {
                iM = 0;
            }
            multiplierText.text = "x" + multipliers[iM];
            CharacterControllerScript.xScoreValue = multipliers[iM];
            ObscuredPrefs.SetInt("iM", iM);
            ObscuredPrefs.SetInt("Multipliers", multipliers[iM]);
        }
    }
    public void ChangeMultiText()
    {
        int a = ObscuredPrefs.GetInt("Multipliers");
        // Shows the stored value directly, without checking it against the list.
        multiplierText.text = "x" + a;
    }
}
