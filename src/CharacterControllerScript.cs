/*
 * Runs the player's side of a touch-dodging round. The player drags its own collider with one
 * finger while a launched enemy chases it, and the score grows each frame by elapsed time times a
 * multiplier that bonuses raise and lower. Enemy top speed is a straight-line function of that
 * multiplier, held in the static coefficients k and b; Start, Update and ContinueGame compute
 * them, and ChangeEnemySpeed and GetMaxSpeed read them. Lifting the finger, or standing still more
 * than 50 units from the enemy, goes to DeathAnalyser, which either ends the round through
 * LoseButton and Death or opens a ten-second revive offer paid for with saved credits. Death saves
 * scores and counters to ObscuredPrefs, runs achievement checks and analytics, and for non-Pro
 * players may show a store prompt or an ad.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterControllerScript : MonoBehaviour
{
    /// <summary>
    /// Public static flags, shared by every instance and readable without a reference.
    /// gameIsRunning is true while a round is in play; isDead is set by Death and switches Update
    /// over to fading in the death screen.
    /// </summary>
    public static bool gameIsRunning;
    public static bool isDead;
    public GameObject enemy;
    public GameObject playerDeath;
    public GameObject deathUI;
    public TextMeshProUGUI score;
    public Image deathFade;
    public string[] lostTextStrings;

    /// <summary>
    /// These two ranges fix the speed line: with these defaults a multiplier of 1 maps to a speed
    /// of 10, and 32 maps to 20.
    /// </summary>
    public float minMultiplier = 1;
    public float maxMultiplier = 32;
    public float minSpeed = 10;
    public float maxSpeed = 20;

    /// <summary>
    /// Seeded in Start from saved deaths plus suicides and raised by one in each Death; it decides
    /// when the store prompt and interstitial ads appear.
    /// </summary>
    private int deaths;
    /// <summary>
    /// Displayed score, which gains deltaTime times the multiplier each running frame. Update also
    /// treats a value of 0 as the mark of a round that has not started yet.
    /// </summary>
    private float mainTimer;
    public TextMeshProUGUI bestScoreText;
    public TextMeshProUGUI lostText;
    private PlaylistController soundController;
    private GameObject gameController;
    public GameObject bonusText;
    private float bestScore;
    /// <summary>
    /// Plain seconds of play with no multiplier; Death adds this to the saved GameTime.
    /// </summary>
    private float realTime;
    /// <summary>
    /// Slope and intercept of enemy max speed against the multiplier, and c, the number of
    /// Enemy-tagged objects that Update divides both speed bounds by. They are static so
    /// GetMaxSpeed can use them.
    /// </summary>
    private static float k;
    private static float b;
    private static float c;
    private PointForceComponent[] pointForces;
    private SpriteRenderer[] sr;
    public PointForceComponent gravityCenter;
    public float gravityPower = 2;
    public TutorialController tutorial;
    private int goodBonusesCount;
    private int badBonusesCount;
    /// <summary>
    /// Current score multiplier, loaded in Start from the saved Multipliers value.
    /// biggestXScoreValue starts equal to it and only ever rises in XScore.
    /// </summary>
    public static int xScoreValue = 1;
    private static int biggestXScoreValue = 1;
    /// <summary>
    /// Counts touches that begin off the player's collider while no revive prompt is up; Start
    /// resets it to 0.
    /// </summary>
    public static int touches;
    /// <summary>
    /// Set when a touch begins on the player. Moved and Stationary frames drag the player only
    /// while it is set, and lifting the finger clears it.
    /// </summary>
    private bool touchedPlayer;
    public Animator GameAnimator;
    private float NotMovedSeconds;
    public GameObject[] news;
    public AdsController adsController;


    [Header("[Revive]")]
    public GameObject preDeathUI;
    public TextMeshProUGUI ReviveTimer;
    /// <summary>
    /// While the revive timer runs, Update counts ReviveTimerTime down and ignores gameplay input.
    /// ContinueGame puts the time back to 10.
    /// </summary>
    private bool ReviveTimerIsRunning;
    public float ReviveTimerTime = 10;
    /// <summary>
    /// Set when the round ends through the player's own input. LoseButton passes it to Death, which
    /// then skips the enemy's explosion.
    /// </summary>
    public static bool isSuicid;
    public Animator preDeathAnim;
    public TextMeshProUGUI CreditsCount;
    public GameObject[] ReviveHide;
    public GameObject[] ReviveShow;
    public IAPBase IapBase;
    /// <summary>
    /// Revives taken in this round. DeathAnalyser stops offering them once the count reaches 4, and
    /// LoseButton resets it to 0.
    /// </summary>
    private int reviveTimes;

    void Start()
    {
        // The revive widgets start hidden; PreDeath shows them and ContinueGame or LoseButton
        // hides them again.
        foreach (var item in ReviveShow)
        {
            item.SetActive(false);
        }

        isDead = false;
        gameIsRunning = false;
        // The score, lost and best-score texts start fully transparent. Update raises the score's
        // alpha once play starts, and Death shows the other two.
        score.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0);
        lostText.color = new Color(1, 1, 1, 0);
        bestScoreText.color = new Color(1, 1, 1, 0);
        touches = 0;
        
        bestScore = ObscuredPrefs.GetFloat("BestScore");
        sr = GetComponentsInChildren<SpriteRenderer>();
        // The local death counter covers both kinds of ending, so the ad and store thresholds
        // count suicides too.
        deaths = ObscuredPrefs.GetInt("Deaths") + ObscuredPrefs.GetInt("Suicides");
        pointForces = GetComponentsInChildren<PointForceComponent>();
        
        deathUI.SetActive(false);
        bestScoreText.text = ObscuredPrefs.GetFloat("BestScore").ToString("F1");
        soundController = GameObject.FindWithTag("SoundController").GetComponent<PlaylistController>();
        soundController.StopPlaylist();
        gameController = GameObject.FindWithTag("GameController");
        xScoreValue = ObscuredPrefs.GetInt("Multipliers");
        biggestXScoreValue = xScoreValue;
        // These are the line through (minMultiplier, minSpeed) and (maxMultiplier, maxSpeed). With
        // the defaults, k = 10/31 ≈ 0.323 and b = 300/31 ≈ 9.677, so multiplier 1 gives 10 and 32
        // gives 20.
        k = (maxSpeed - minSpeed) / (maxMultiplier - minMultiplier);
        b = (minSpeed * maxMultiplier - minMultiplier * maxSpeed) / (maxMultiplier - minMultiplier);
        enemy.GetComponent<EnemyController>().maxSpeed = xScoreValue * k + b;
        // The pull of the gravity centre scales with enemy speed; with the default gravityPower of
        // 2, a speed of 10 gives a force of 20.
        gravityCenter.Force = enemy.GetComponent<EnemyController>().maxSpeed * gravityPower;
        bonusText.SetActive(false);
    }

    void Update()
    {
        if (!isDead)
        {
            if (gameIsRunning)
            {
                // During play both speed bounds are divided by the current enemy count, so speed
                // is shared among enemies. For example, with 2 enemies the line runs from 5 at
                // multiplier 1 to 10 at 32. ChangeEnemySpeed applies these values at the next
                // multiplier change.
                c = GameObject.FindGameObjectsWithTag("Enemy").Length;
                k = ((maxSpeed / c) - (minSpeed / c)) / (maxMultiplier - minMultiplier);
                b = ((minSpeed / c) * maxMultiplier - minMultiplier * (maxSpeed / c)) / (maxMultiplier - minMultiplier);
            }

            if ((Input.touchCount > 0))
            {
                Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                // The touch counts as grabbing the player only when the collider found at the
                // touch's world point is this object's own collider.
                if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPoint))
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        if (!ReviveTimerIsRunning)
                        {
                            if (ObscuredPrefs.GetBool("Inverted"))
                            {
                                score.GetComponent<TextMeshProUGUI>().color = Color.black;
                            }
                            // A first grab, with no running round and a score still at 0, starts
                            // the round: it hides the tutorial, schedules live achievement checks
                            // every 3 seconds after a 3-second delay, and may start recording. Any
                            // other grab, such as the one after a revive, only relaunches the
                            // enemy.
                            if (!gameIsRunning && mainTimer == 0)
                            {
                                gameIsRunning = true;
                                touchedPlayer = true;
                                tutorial.HideTutorial();
                                InvokeRepeating("CheckAchLive", 3, 3);
                                if (EveryplayController.canRecordEveryplayVideo)
                                {
                                    Everyplay.StartRecording();
                                }

                                isDead = false;
                                mainTimer = 0;
                                // Both branches set the collider radius to 0.5 and re-enable the
                                // point forces, which PreDeath and Death switch off.
                                GetComponent<CircleCollider2D>().radius = 0.5f;
                                foreach (var item in pointForces)
                                {
                                    item.enabled = true;
                                }
                                enemy.GetComponent<EnemyController>().Launch();
                            }
                            else
                            {
                                touchedPlayer = true;
                                gameIsRunning = true;
                                isDead = false;
                                enemy.GetComponent<EnemyController>().Launch();
                                GetComponent<CircleCollider2D>().radius = 0.5f;

                                foreach (var item in pointForces)
                                {
                                    item.enabled = true;
                                }
                            }

                        }

                    }
                }
                else
                {
                    // Touches that begin away from the player are only counted, and only when no
                    // revive prompt is up.
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        if (!ReviveTimerIsRunning)
                        {
                            touches++;
                        }
                    }
                }
                // Dragging puts the player exactly at the finger's world point. A Moved frame also
                // resets the stillness timer that Stationary frames build up.
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (touchedPlayer == true)
                    {
                        if (!ReviveTimerIsRunning)
                        {
                            transform.position = touchPoint;
                            NotMovedSeconds = 0;
                        }
                    }
                }
                if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                {
                    if (touchedPlayer == true)
                    {
                        if (!ReviveTimerIsRunning)
                        {
                            transform.position = touchPoint;
                            // Stillness is timed only until both stillness achievements are
                            // stored. Each Stationary frame adds time, and a Moved frame resets
                            // it.
                            if (ObscuredPrefs.GetBool("NMS1") == false || ObscuredPrefs.GetBool("NMS2") == false)
                            {
                                NotMovedSeconds += Time.deltaTime;
                                NotMovedSecondsCheck();
                            }
                        }
                    }

                    // A finger held still more than 50 units from the enemy ends the round as a
                    // suicide, the same as lifting the finger does below.
                    if (Vector2.Distance(transform.position, enemy.transform.position) > 50 && gameIsRunning == true)
                    {
                        if (!ReviveTimerIsRunning)
                        {
                            touchedPlayer = false;
                            ObscuredPrefs.SetInt("Suicides", ObscuredPrefs.GetInt("Suicides") + 1);
                            isSuicid = true;
                            DeathAnalyser();
                        }
                    }
                }
                // Lifting or losing the touch during a round counts as a suicide. Outside a round
                // it only clears the grab.
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    if (!ReviveTimerIsRunning)
                    {
                        touchedPlayer = false;
                        if (gameIsRunning == true)
                        {
                            ObscuredPrefs.SetInt("Suicides", ObscuredPrefs.GetInt("Suicides") + 1);
                            isSuicid = true;
                            DeathAnalyser();
                        }
                    }
                }
            }



        }
        else
        {
            //Deathwall
            deathFade.color = Color.Lerp(deathFade.color, new Color(deathFade.color.r, deathFade.color.g, deathFade.color.b, 0.5f), Time.deltaTime * 2);
            // Each frame closes a deltaTime*2 share of the gap to the target alpha; at 60 fps that
            // is about 3%. The overlay therefore eases toward half opacity and the lost text
            // toward full opacity without a fixed end time.
            lostText.color = Color.Lerp(lostText.color, new Color(lostText.color.r, lostText.color.g, lostText.color.b, 1), Time.deltaTime * 2);
        }

        if (gameIsRunning && !isDead)
        {
            // For example, 2 seconds at multiplier 4 add 8.0 to the shown score, while realTime
            // gains only 2.
            mainTimer += Time.deltaTime * xScoreValue;
            realTime += Time.deltaTime;
            score.GetComponent<TextMeshProUGUI>().color = new Color(score.GetComponent<TextMeshProUGUI>().color.r,
                score.GetComponent<TextMeshProUGUI>().color.g, score.GetComponent<TextMeshProUGUI>().color.b, 1);
            bonusText.SetActive(true);
            score.GetComponent<TextMeshProUGUI>().text = mainTimer.ToString("F1");

        }


        // The countdown runs even though gameIsRunning is false during the offer. When it reaches
        // 0 the round ends through LoseButton, exactly as if the player had declined.
        if (ReviveTimerIsRunning)
        {
            ReviveTimerTime -= Time.deltaTime;
            ReviveTimer.text = Mathf.RoundToInt(ReviveTimerTime).ToString();
            if (ReviveTimerTime <= 0)
            {
                LoseButton();
                ReviveTimerIsRunning = false; 
            }
        }
    }

    /// <summary>
    /// Pushes the current multiplier's speed, xScoreValue * k + b, to every Enemy-tagged object.
    /// The gravity force then follows the main enemy's new speed.
    /// </summary>
    void ChangeEnemySpeed()
    {
        foreach (var item in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            if (item != null)
            {
                item.GetComponent<EnemyController>().maxSpeed = xScoreValue * k + b;
            }

        }

        gravityCenter.Force = enemy.GetComponent<EnemyController>().maxSpeed * gravityPower;
    }


    /// <summary>
    /// Thresholds are 2.5 and 5 seconds of unbroken stillness. Each achievement is unlocked only
    /// while its reported progress is not 100, and its NMS flag is stored so that Update can stop
    /// timing once both are set.
    /// </summary>
    void NotMovedSecondsCheck()
    {
        if (NotMovedSeconds >= 2.5f && SA_Singleton<UM_GameServiceManager>.instance.GetAchievementProgress("slowpoke") != 100)
        {
            SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("slowpoke");
            ObscuredPrefs.SetBool("NMS1", true);
        }
        if (NotMovedSeconds >= 5 && SA_Singleton<UM_GameServiceManager>.instance.GetAchievementProgress("petrified") != 100)
        {
            SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("petrified");
            ObscuredPrefs.SetBool("NMS2", true);
        }
    }

    /// <summary>
    /// The multiplier climbs 1→2, then by 2 each time (2, 4, 6 … 32), and stops rising once it
    /// reaches 32. For example, 30 becomes 32, and 32 stays 32.
    /// </summary>
    public void XScore()
    {
        goodBonusesCount++;
        if (xScoreValue < 32)
        {
            if (xScoreValue < 2)
            {
                xScoreValue += 1;
            }
            else
            {
                xScoreValue += 2;
            }
        }

        // Both saved values keep the highest multiplier here. Death later overwrites Multipliers
        // with the value left after its decrease, so BiggestX is the one that lasts.
        if (xScoreValue > ObscuredPrefs.GetInt("Multipliers"))
        {
            ObscuredPrefs.SetInt("Multipliers", xScoreValue);
        }

        if (xScoreValue > ObscuredPrefs.GetInt("BiggestX"))
        {
            ObscuredPrefs.SetInt("BiggestX", xScoreValue);
        }

        // biggestXScoreValue keeps the round's peak; enemy speed follows every new value.
        if (xScoreValue > biggestXScoreValue)
        {
            biggestXScoreValue = xScoreValue;
        }
        ChangeEnemySpeed();
    }



    /// <summary>
    /// Speed for the round's peak multiplier, worked out with whatever k and b hold at the moment
    /// of the call.
    /// </summary>
    public static float GetMaxSpeed()
    {
        return (biggestXScoreValue * k + b);
    }

    /// <summary>
    /// Halves with integer division and rounds odd results up to even: 10 → 5 → 6, 12 → 6, 4 → 2.
    /// Values of 2 or less become 1.
    /// </summary>
    public void XScoreDecrease()
    {
        badBonusesCount++;
        
        if (xScoreValue > 2)
        {
            xScoreValue = Mathf.RoundToInt(xScoreValue / 2);
            if (xScoreValue % 2 != 0)
            {
                xScoreValue += 1;
            }
        }
        else
        {
            xScoreValue = 1;
        }

        ChangeEnemySpeed();
    }

    /// <summary>
    /// Flips the red, green and blue channels and keeps alpha; white becomes black.
    /// </summary>
    Color InvertColor(Color color)
    {
        return new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
    }

    /// <summary>
    /// A revive is offered only when saved deaths plus suicides exceed 5, the score is at least 50,
    /// and fewer than 4 revives have been taken this round. Otherwise the round ends at once.
    /// </summary>
    public void DeathAnalyser()
    {
        var dSum = ObscuredPrefs.GetInt("Deaths") + ObscuredPrefs.GetInt("Suicides");
        if (dSum > 5 && mainTimer >= 50)
        {
            if (reviveTimes >= 4)
            {
                LoseButton();
            }
            else
            {
                PreDeath();
                ReviveTimerIsRunning = true;
                gameIsRunning = false;
            }
        }
        else
        {
            LoseButton();
        }
        

    }

    /// <summary>
    /// Freezes play for the revive offer: it stops the point forces, plays the crash clip, shows
    /// the credit count, swaps the visible widgets, and makes the enemy kinematic so physics no
    /// longer moves it.
    /// </summary>
    public void PreDeath()
    {
        foreach (var item in pointForces)
        {
            item.enabled = false;
        }
        soundController.TriggerPlaylistClip("Glass Crash");
        // The font asset is loaded by a name taken from the localisation table.
        CreditsCount.font = Resources.Load(ScriptLocalization.eurof35_SDF, typeof(TextMeshProFont)) as TextMeshProFont;
        // Zero credits are shown in red with the plural label, one uses the singular label alone,
        // and larger counts show the number with the plural label.
        if (ObscuredPrefs.GetInt("Credits") == 0)
        {
            CreditsCount.text = string.Format("<color=red>{0}</color>", ObscuredPrefs.GetInt("Credits")) + " " + ScriptLocalization.Credits;
        }
        else if (ObscuredPrefs.GetInt("Credits") == 1)
        {
            CreditsCount.text = ScriptLocalization.Credit;
        }
        else
        {
            CreditsCount.text = ObscuredPrefs.GetInt("Credits") + " " + ScriptLocalization.Credits;
        }

        foreach (var item in ReviveShow)
        {
            item.SetActive(true);
            if (item.GetComponent<Rotation>() != null)
            {
                item.GetComponent<Rotation>().enabled = false;
            }
        }

        foreach (var item in ReviveHide)
        {
            item.SetActive(false);
        }
        preDeathUI.SetActive(true);
        tutorial.canShowTutorail = false;
        enemy.GetComponent<Rigidbody2D>().isKinematic = true;

        if (Everyplay.IsRecording())
        {
            Everyplay.PauseRecording();
        }

    }

    /// <summary>
    /// Counts a revive and stops the timer on both paths. With credits, one is spent, the enemy and
    /// player go back to their start points and the prompt closes. The player must then grab the
    /// piece again to resume. Without credits it opens the purchase flow instead.
    /// </summary>
    public void ContinueGame()
    {
        if (Everyplay.IsPaused())
        {
            Everyplay.ResumeRecording();
        }
        reviveTimes++;
        ReviveTimerIsRunning = false;
        ReviveTimerTime = 10;
        if (ObscuredPrefs.GetInt("Credits") > 0)
        {
            ObscuredPrefs.SetInt("Credits", ObscuredPrefs.GetInt("Credits") - 1);
            enemy.transform.position = new Vector3(0, 3.5f, 0);
            enemy.GetComponent<Rigidbody2D>().isKinematic = false;
            transform.position = new Vector3(0, -4.5f, 0);
            gameIsRunning = false;
            preDeathUI.SetActive(false);
        }
        else
        {
            IapBase.PurchaseCredits();
        }


        if (ObscuredPrefs.GetInt("Credits") == 0)
        {
            CreditsCount.text = string.Format("<color=red>{0}</color>", ObscuredPrefs.GetInt("Credits")) + " " + ScriptLocalization.Credits;
        }

        else if (ObscuredPrefs.GetInt("Credits") == 1)
        {
            CreditsCount.text = ScriptLocalization.Credit;
        }
        else
        {
            CreditsCount.text = ObscuredPrefs.GetInt("Credits") + " " + ScriptLocalization.Credits;
        }

        foreach (var item in ReviveShow)
        {
            item.SetActive(false);
            if (item.GetComponent<Rotation>() != null)
            {
                item.GetComponent<Rotation>().enabled = true;
            }
        }

        foreach (var item in ReviveHide)
        {
            item.SetActive(true);
        }

        // Restores the full-range coefficients, with no per-enemy division, before the next grab
        // resumes play, and re-enables spawning of bonuses and enemies.
        k = (maxSpeed - minSpeed) / (maxMultiplier - minMultiplier);
        b = (minSpeed * maxMultiplier - minMultiplier * maxSpeed) / (maxMultiplier - minMultiplier);
        enemy.GetComponent<EnemyController>().maxSpeed = xScoreValue * k + b;

        gravityCenter.Force = enemy.GetComponent<EnemyController>().maxSpeed * gravityPower;

        gameController.GetComponent<GenerationController>().canGenerateBonus = true;
        gameController.GetComponent<GenerationController>().canGenerateEnemy = true;
    }

    /// <summary>
    /// Ends the round after the revive prompt, whether it was declined, timed out, or was never
    /// offered, and resets the revive count for the next round.
    /// </summary>
    public void LoseButton()
    {
        preDeathUI.SetActive(false);
        foreach (var item in ReviveShow)
        {
            item.SetActive(false);
        }
        Death(isSuicid);
        reviveTimes = 0;
    }

    /// <summary>
    /// Shuts down the round and shows the death screen. It then saves the score, best score, play
    /// time and reduced multiplier, and runs analytics, achievements, recording shutdown and
    /// possible ads.
    /// </summary>
    public void Death(bool isSuicide)
    {
        if (isSuicide != true)
        {
            enemy.GetComponent<EnemyController>().Boom();
        }
        ReviveTimerIsRunning = false;
        CancelInvoke("CheckAchLive");
        gameIsRunning = false;
        soundController.TriggerPlaylistClip("Death");
        enemy.GetComponent<EnemyController>().hasBeenLaunched = false;
        isDead = true;
        deathUI.SetActive(true);
        enemy.SetActive(false);
        bonusText.SetActive(false);
        // Removing the score's Animator stops it from overriding the colour and text set just
        // below.
        Destroy(score.GetComponent<Animator>());
        score.GetComponent<TextMeshProUGUI>().text = mainTimer.ToString("F1");
        bestScoreText.color = new Color(bestScoreText.color.r, bestScoreText.color.g, bestScoreText.color.b, 1f);

        foreach (var item in sr)
        {
            item.gameObject.SetActive(false);
        }

        foreach (var item in pointForces)
        {
            item.enabled = false;
        }

        // The burst of particles takes the saved player colour, inverted to match the inverted
        // theme when that is on.
        GameObject deathParticles = Instantiate(playerDeath, transform.position, Quaternion.identity) as GameObject;
        if (ObscuredPrefs.GetBool("Inverted"))
        {
            deathParticles.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", InvertColor(ObscuredPrefs.GetColor("PlayerColor")));
            score.GetComponent<TextMeshProUGUI>().color = Color.black;
            lostText.color = Color.black;
            bestScoreText.color = Color.black;
        }
        else
        {
            deathParticles.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", ObscuredPrefs.GetColor("PlayerColor"));
            score.GetComponent<TextMeshProUGUI>().color = Color.white;
            lostText.color = Color.white;
            bestScoreText.color = Color.white;
        }

        ObscuredPrefs.SetFloat("LastScore", mainTimer);
        if (mainTimer > bestScore)
        {
            ObscuredPrefs.SetFloat("BestScore", mainTimer);
            // The rating prompt depends on the best score from before this round. For example,
            // beating a best of 160 shows it, and beating a best of 100 does not.
            if (bestScore > 150)
            {
                gameController.GetComponent<SharingController>().RateUs(false);
            }
            for (int i = 0; i < news.Length; i++)
            {
                news[i].SetActive(true);
            }
        }

        bestScoreText.text = ObscuredPrefs.GetFloat("BestScore").ToString("F1");

        // Picks one of the localised lines whose keys end in 0 to 9.
        lostText.text = ScriptLocalization.Get("Lost_Text" + Random.Range(0, 10));
        ObscuredPrefs.SetFloat("GameTime", Mathf.Round(ObscuredPrefs.GetFloat("GameTime") + realTime));
        deaths++;
        // Non-Pro players see the store prompt on their 10th, 50th, 100th and 250th death, and the
        // score text is hidden while it is open.
        if (ObscuredPrefs.GetBool("Pro") != true)
        {
            if (deaths == 10 || deaths == 50 || deaths == 100 || deaths == 250)
            {
                score.gameObject.SetActive(false);
                IAPBase.canExit = false;
                GameAnimator.SetTrigger("iAP_Show");
            }
        }
        gameController.GetComponent<GameController>().ChangeMultiText();

        if (EveryplayController.isRecordingStarted == true)
        {
            GameAnimator.SetTrigger("Everyplay_Show");
        }
        StartCoroutine(Check(isSuicide));

        //Analytics
        UnityAnalytics.CustomEvent("gameOver", new Dictionary<string, object>
        {
            {"score", mainTimer},
            {"bestscore", ObscuredPrefs.GetFloat("BestScore")},
            {"multiplier", xScoreValue},
            {"deaths", deaths}
        });

        // Only non-Pro players lose half their multiplier on death; the result is saved as the
        // next round's starting value.
        if (ObscuredPrefs.GetBool("Pro") != true)
        {
            XScoreDecrease();
        }
        ObscuredPrefs.SetInt("Multipliers", xScoreValue);
        gameController.GetComponent<GameController>().RecalculateX();
        gameController.GetComponent<GameController>().ChangeMultiText();
        ObscuredPrefs.Save();

        if (Everyplay.IsRecording() || Everyplay.IsPaused())
        {
            Everyplay.StopRecording();
        }

        showInt();
    }

    void CheckAchLive()
    {
        gameController.GetComponent<AchievementsController>().CheckAchievementsLive(mainTimer, xScoreValue);
    }

    /// <summary>
    /// Waits until the end of the frame, after Death has finished and saved the prefs, before
    /// checking the end-of-round achievements.
    /// </summary>
    IEnumerator Check(bool isSuicide)
    {
        yield return new WaitForEndOfFrame();
        gameController.GetComponent<AchievementsController>().CheckAchievementsDeath(mainTimer);
    }

    /// <summary>
    /// Non-Pro players get an interstitial on every sixth death (6, 12, 18 …), unless a recording
    /// is in progress.
    /// </summary>
    public void showInt()
    {
        if (ObscuredPrefs.GetBool("Pro") != true)
        {
            if (deaths % 6 == 0 && deaths > 0 && !Everyplay.IsRecording())
            {
                adsController.ShowInterestial();
            }
        }
    }
}
