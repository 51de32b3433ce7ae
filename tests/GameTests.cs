/*
 * Tests the game end to end by starting the host as a separate process through GameRun, or through
 * a Session for longer rounds, and checking what it prints. Each test writes prefs ahead of time,
 * sends text commands (wait, touch, up, move, click, key, show, prefs) and reads the output's
 * scene, sound, animator, achievement and pref lines. Player sets a common profile that each test
 * then overrides with its own With calls, and InGame opens the Game scene before any touch. One
 * test instead runs the engine in this process, to read a component field that `show` never
 * prints. Tests run one at a time because GameRun's assembly attribute turns off parallel runs, so
 * the static engine state that InProcess sets is not shared between tests.
 */
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>The Game scene, rounds, bonuses, deaths, revives, achievements and the tutorial.</summary>
public class GameTests
{
    /// <summary>A signed-in player past the tutorial, at x1, with a best score (the menu resets the
    /// settings of a player without one); a test's own prefs come after these.</summary>
    public static GameRun Player(int seed = 1)
    {
        // Each With appends one line, typed by the value's C# type: 1f is stored as a float and
        // every other value here as an int, so the bools CanSignIn and Vibration are stored as 1.
        return new GameRun { Seed = seed }.With("Runs", 1).With("Deaths", 3).With("CanSignIn", 1)
            .With("Multipliers", 1).With("iM", 0).With("Vibration", 1).With("Credits", 3).With("BestScore", 1f);
    }

    /// <summary>The Game scene, opened from the menu.</summary>
    public static Session InGame(GameRun run)
    {
        Session game = new Session(run);
        // The three seconds take the host past the preloader, and the second after "load Game"
        // lets the scene start before the caller's first touch.
        game.Send("wait 3", "load Game", "wait 1");
        return game;
    }

    /// <summary>This process as the host, for what `show` doesn't print: fresh prefs, then the first
    /// run's Preloader, which opens Game.</summary>
    internal static void InProcess()
    {
        // A new GameRun names a fresh temp file that nothing has written, so prefs start empty, as
        // on a first run; Game is registered here as well, because the first run's preloader opens
        // it.
        UnityEngine.Player.PrefsPath = new GameRun().Prefs;
        UnityEngine.Player.RegisterScene("Preloader", 0, Scenes.Preloader);
        UnityEngine.Player.RegisterScene("Game", 2, GameScene.Build);
        UnityEngine.Application.LoadLevel("Preloader");
        UnityEngine.Player.Run(3);
    }

    static float Score(string output)
    {
        // Shown gives null when no Score line was printed, and float.Parse then throws, so a round
        // that never shows a score fails here rather than reading as 0.
        return float.Parse(GameRun.Shown(output, "Score"), CultureInfo.InvariantCulture);
    }

    [Fact]
    public void GameSetUpShowsTheStoredMultiplierAndItsButtonsWork()
    {
        string output = Player().With("Multipliers", 4).With("iM", 2).Play("wait 3", "load Game", "wait 1", "show",
            "click GameController ChangeMultiplier false", "click GameController CustomShow", "show", "prefs",
            "click GameController Restart", "wait 1", "key Escape", "wait 0.6");
        // The first show still has the stored x4; the last show, after ChangeMultiplier with
        // false, reads x8, and iM moves from 2 to 3 with it.
        Assert.Contains("MultiplierText: x4", output);
        Assert.Equal("x8", GameRun.Shown(output, "MultiplierText"));
        Assert.Equal("8", GameRun.Pref(output, "Multipliers"));
        Assert.Equal("3", GameRun.Pref(output, "iM"));
        Assert.Contains("[Animator] GameCanvas: Custom_Show", output);
        // Restart loads Game again, which makes two loads; Escape with 0.6 s to spare must then
        // bring Menu after the last Game load.
        Assert.Equal(2, GameRun.Count(output, "[Scene] Game loaded"));
        Assert.True(output.LastIndexOf("[Scene] Menu loaded") > output.LastIndexOf("[Scene] Game loaded"));
    }

    [Fact]
    public void ARoundScoresTimeTimesMultiplierWhileEnemiesBounceSpawnAndThrowBonuses()
    {
        using (Session game = InGame(Player().With("Multipliers", 16).With("iM", 4)))
        {
            game.Send("touch 540 285");
            string round = game.Dodge(8, keep: 600);
            Assert.DoesNotContain("Death (Sounds)", round);
            // The score is time times the multiplier: 8 s at x16 is 128, and the range of 120 to
            // 136 allows half a second of timing either way.
            Assert.InRange(Score(round), 16 * 7.5f, 16 * 8.5f);
            // Some 72 s in, a bonus spawned on the enemy near a corner pushes it into a wall.
            round += game.Dodge(72, keep: 600);
            var enemies = round.Split('\n').Where(l => l.StartsWith("Enemy")).ToList();
            Assert.Contains(enemies, l => l.StartsWith("EnemyClone(Clone) @"));
            // Text after "@ " is split into x and y; each enemy must stay within 60 of the area
            // 0..1080 by 0..1920, as in -60 < x < 1140 and -60 < y < 1980.
            Assert.All(enemies.Select(l => l.Substring(l.IndexOf('@') + 2).Split(',').Select(int.Parse).ToArray()),
                p => Assert.True(p[0] > -60 && p[0] < 1140 && p[1] > -60 && p[1] < 1980));
            Assert.Contains("Bonus(Clone) @", round);
        }
    }

    [Fact]
    public void AGoodBonusAtX1AddsToTheMultiplierAndABadOneAtX32HalvesItAndVibrates()
    {
        using (Session game = InGame(Player()))
        {
            game.Send("touch 540 285");
            string round = game.Dodge(30, true, "Bonus (Sounds)");
            Assert.Contains("SoundEffects plays Good Bonus", round);
            Assert.DoesNotContain("Bad Bonus", round);
            string after = game.Send("show", "prefs");
            // At x1 a good bonus adds one, shown as a "+1" label on a cloned AddText, and the
            // count of good bonuses is stored.
            Assert.Equal("+1", GameRun.Shown(after, "AddText(Clone)"));
            Assert.Equal("1", GameRun.Pref(after, "GoodBonusCount"));
            // The "+1" label is gone 1.1 s later.
            Assert.DoesNotContain("AddText(Clone)", game.Send("wait 1.1", "show"));
        }
        using (Session game = InGame(Player().With("Multipliers", 32).With("iM", 5)))
        {
            game.Send("touch 540 285");
            string round = game.Dodge(30, true, "Bonus (Sounds)");
            Assert.Contains("SoundEffects plays Bad Bonus", round);
            Assert.Contains("[Handheld] vibrate", round);
            string after = game.Send("show", "prefs");
            // From x32 a bad bonus halves the multiplier to 16, shown as "÷2"; Player stores
            // Vibration as 1, and the round logs a vibration.
            Assert.Equal("÷2", GameRun.Shown(after, "AddText(Clone)"));
            Assert.Equal("x 16", GameRun.Shown(after, "Multiplier"));
            Assert.Equal("1", GameRun.Pref(after, "BadBonusCount"));
        }
    }

    [Fact]
    public void DeathByTheEnemyStoresTheRoundAndMarksTheNewRecord()
    {
        // No prefs are written, so this is a first run: ToRound reaches a round and the piece is
        // held without moving for 6 s, until the enemy ends it.
        string output = new GameRun().Play(GameRun.ToRound.Concat(new[] { "wait 6", "show", "prefs" }).ToArray());
        string score = GameRun.Shown(output, "Score");
        Assert.NotEqual("0.0", score);
        // On a first run any score above zero is the best, so BestScore and LastScore match the
        // score and NewBest reads NEW; Suicides was never written, so Pref finds no line and gives
        // null.
        Assert.Equal(score, GameRun.Shown(output, "BestScore"));
        Assert.Equal("NEW", GameRun.Shown(output, "NewBest"));
        Assert.False(string.IsNullOrEmpty(GameRun.Shown(output, "LostText")));
        Assert.Equal("1", GameRun.Pref(output, "Deaths"));
        Assert.Null(GameRun.Pref(output, "Suicides"));
        Assert.Equal(GameRun.Pref(output, "LastScore"), GameRun.Pref(output, "BestScore"));
        Assert.NotEqual("0", GameRun.Pref(output, "GameTime"));
    }

    [Fact]
    public void LiftingTheFingerIsASuicideAndNonProPlayersLoseHalfTheMultiplier()
    {
        string output = Player().With("Multipliers", 4).With("iM", 2).With("BestScore", 100f)
            .Play("wait 3", "load Game", "wait 1", "touch 540 285", "wait 0.5", "up", "show", "prefs", "click GameController Restart", "wait 1", "show");
        // A lift after 0.5 s counts as a suicide and leaves Deaths at the 3 that Player stored;
        // about 2 points at x4 is below the stored best of 100, so no NEW appears.
        Assert.Equal("1", GameRun.Pref(output, "Suicides"));
        Assert.Equal("3", GameRun.Pref(output, "Deaths"));
        // Without isPro, x4 halves to x2, and the restarted scene shows the new value.
        Assert.Equal("2", GameRun.Pref(output, "Multipliers"));
        Assert.Equal("x2", GameRun.Shown(output, "MultiplierText"));
        Assert.DoesNotContain("NewBest: NEW", output);

        string pro = Player().With("Multipliers", 4).With("iM", 2).With("isPro", 1)
            .Play("wait 3", "load Game", "wait 1", "touch 540 285", "wait 0.5", "up", "prefs");
        // With isPro set to 1, the lift keeps x4 and stores Pro as 1.
        Assert.Equal("4", GameRun.Pref(pro, "Multipliers"));
        Assert.Equal("1", GameRun.Pref(pro, "Pro"));
    }

    [Theory]
    [InlineData(4, 4, 2)]
    [InlineData(2, 2, 1)]
    [InlineData(10, 8, 4)]
    [InlineData(10, 32, 8)]
    public void DeathStepsTheMultiplierDownToTheNearestSetting(int stored, int biggest, int expected)
    {
        // A halving that lands in the list of settings stands; off the list, the nearest setting is
        // taken (the later on a tie), one lower when it reaches the biggest multiplier ever held.
        string output = Player().With("Multipliers", stored).With("BiggestX", biggest)
            .Play("wait 3", "load Game", "wait 1", "touch 540 285", "up", "show", "prefs");
        // Each row gives the stored multiplier, the BiggestX pref and the result: 4 with a biggest
        // of 4 gives 2, and 2 gives 1; in the two rows for 10, only BiggestX differs, giving 4
        // against 8 and 8 against 32.
        Assert.Equal(expected.ToString(), GameRun.Pref(output, "Multipliers"));
        Assert.Equal("x" + expected, GameRun.Shown(output, "MultiplierText"));
    }

    [Fact]
    public void EachBonusStepsTheMultiplierUpOrDownByTheRules()
    {
        using (Session game = InGame(Player(3).With("Multipliers", 10).With("iM", 3)))
        {
            game.Send("touch 540 285");
            string round = game.Dodge(40, chase: true);
            int current = 10;
            int steps = 0;
            // Holds the last bonus sound until the next "Multiplier: x " line, which shows the
            // result of that bonus.
            string pending = null;
            foreach (string line in round.Split('\n'))
            {
                if (line.Contains("plays Good Bonus") || line.Contains("plays Bad Bonus"))
                {
                    pending = line;
                }
                else if (line.StartsWith("Multiplier: x ") && pending != null)
                {
                    // Good: below 2 add one, otherwise add two up to 32, so 10 becomes 12. Bad:
                    // above 2, halve and round to an even number, so 10 gives (5 + 1) / 2 * 2 = 6
                    // and 6 gives 4; 2 or less gives 1.
                    int expected = pending.Contains("Good") ? (current < 2 ? current + 1 : System.Math.Min(32, current + 2))
                        : (current > 2 ? (current / 2 + 1) / 2 * 2 : 1);
                    // Substring(14) skips "Multiplier: x ", which is 10 + 2 + 2 characters.
                    current = int.Parse(line.Substring(14).Trim());
                    Assert.Equal(expected, current);
                    pending = null;
                    steps++;
                }
            }
            // At least two bonuses must be checked; the round's text is the message shown on
            // failure.
            Assert.True(steps >= 2, round);
        }
    }

    [Fact]
    public void AGoodBonusBelowThePeakStillSetsTheEnemySpeedOfTheNewMultiplier()
    {
        // In this process (`show` prints no speed): past the tutorial, from x4, a bad bonus and
        // then a good one.
        InProcess();
        // Deaths at 3 skips the tutorial, and x4 must be stored before Game loads, so that the
        // enemy's first speed is the x4 speed.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Deaths", 3);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Multipliers", 4);
        UnityEngine.Application.LoadLevel("Game");
        UnityEngine.Player.Run(1);
        CharacterControllerScript piece = UnityEngine.GameObject.FindWithTag("Player").GetComponent<CharacterControllerScript>();
        EnemyController enemy = UnityEngine.GameObject.Find("Enemy").GetComponent<EnemyController>();
        float atX4 = enemy.maxSpeed;
        piece.XScoreDecrease();
        Assert.True(enemy.maxSpeed < atX4);
        piece.XScore();
        // After a bad and then a good bonus, the speed must equal the x4 value exactly.
        Assert.Equal(atX4, enemy.maxSpeed);
    }

    [Theory]
    [InlineData(9, true, false)]
    [InlineData(10, false, false)]
    [InlineData(49, true, false)]
    [InlineData(5, false, true)]
    [InlineData(11, false, true)]
    public void PurchasePanelAtSetDeathCountsAndAnInterstitialEverySixthDeath(int deathsBefore, bool panel, bool ad)
    {
        // Reading the rows with the lift as one more death: 9 and 49 reach 10 and 50, which show
        // the purchase panel; 10 reaches 11, which shows neither; 5 and 11 reach 6 and 12,
        // multiples of six, which show an interstitial.
        string output = Player().With("Deaths", deathsBefore).Play("wait 3", "load Game", "wait 1", "touch 540 285", "up", "wait 0.1");
        Assert.Equal(panel, output.Contains("[Animator] GameCanvas: iAP_Show"));
        Assert.Equal(ad, output.Contains("[Heyzap] interstitial shown"));
    }

    [Fact]
    public void BeatingABestOf150OrLessBringsNoRatingPrompt()
    {
        using (Session game = InGame(Player().With("Multipliers", 32).With("iM", 5).With("BestScore", 100f)))
        {
            game.Send("touch 540 285");
            game.Dodge(4);
            // About 4 s at x32 makes some 128 points, which beats the stored best of 100 but stays
            // at or below 150.
            string end = game.Send("up");
            Assert.Contains("NewBest: NEW", game.Send("show"));
            Assert.DoesNotContain("[Dialog] Rate", end);
        }
    }

    /// <summary>A round at x32 past 6 deaths, ended by lifting the finger once the score passes 50.</summary>
    static Session ReviveOffered(GameRun run)
    {
        Session game = InGame(run.With("Deaths", 6).With("Multipliers", 32).With("iM", 5));
        game.Send("touch 540 285");
        game.Dodge(2);
        // About 2 s at x32 makes some 64 points, over 50; with Deaths at 6, the Glass Crash sound
        // marks the revive offer instead of a death.
        Assert.Contains("SoundEffects plays Glass Crash", game.Send("up"));
        return game;
    }

    [Fact]
    public void ReviveSpendsACreditOrBuysOneUnpaidOrIsDeclinedOrTimesOut()
    {
        using (Session game = ReviveOffered(Player()))
        {
            string offer = game.Send("show");
            Assert.Equal("3 Credits", GameRun.Shown(offer, "CreditsCount"));
            // Player stores 3 credits, and the revive timer starts at 10.
            Assert.Equal("10", GameRun.Shown(offer, "ReviveTimer"));
            string revived = game.Send("click Player ContinueGame", "prefs");
            Assert.DoesNotContain("Death (Sounds)", revived);
            Assert.Equal("2", GameRun.Pref(revived, "Credits"));
            string resumed = game.Send("touch 540 285", "wait 0.2", "show");
            Assert.True(Score(resumed) > Score(offer));
        }
        using (Session game = ReviveOffered(Player().With("Credits", 0)))
        {
            // With 0 credits, Continue starts a purchase of credits_10; the death sound must come
            // after the "not paid" line.
            string bought = game.Send("click Player ContinueGame", "wait 0.1");
            Assert.Contains("[Billing] purchase credits_10", bought);
            Assert.True(bought.IndexOf("Death (Sounds)") > bought.IndexOf("not paid"));
        }
        using (Session game = ReviveOffered(Player()))
        {
            Assert.Contains("Death (Sounds)", game.Send("click Player LoseButton"));
        }
        using (Session game = ReviveOffered(Player()))
        {
            // Nothing happens at 9.5 s, and the timer runs out and kills by 10.5 s.
            Assert.DoesNotContain("Death (Sounds)", game.Send("wait 9.5"));
            Assert.Contains("Death (Sounds)", game.Send("wait 1"));
        }
    }

    [Fact]
    public void ReviveNeedsMoreThanFiveDeathsAndFiftyPointsAndComesAtMostFourTimes()
    {
        // The lift is counted as a suicide before the revive is weighed: 4 deaths and it make 5.
        using (Session game = InGame(Player().With("Deaths", 4).With("Multipliers", 32).With("iM", 5)))
        {
            game.Send("touch 540 285");
            game.Dodge(2);
            // The stored 4 deaths plus this lift make 5, not more than five, so the lift kills
            // instead of offering a revive.
            Assert.Contains("Death (Sounds)", game.Send("up"));
        }
        using (Session game = InGame(Player().With("Deaths", 6).With("Multipliers", 32).With("iM", 5)))
        {
            game.Send("touch 540 285");
            game.Dodge(1);
            // About 1 s at x32 makes some 32 points, under 50, so there is no offer even past 6
            // deaths.
            Assert.Contains("Death (Sounds)", game.Send("up"));
        }
        using (Session game = ReviveOffered(Player().With("Credits", 10)))
        {
            // ReviveOffered made the first offer; these three revives each end in another offer,
            // making four in all, so the lift after the fourth revive must kill.
            for (int revive = 1; revive < 4; revive++)
            {
                game.Send("click Player ContinueGame", "touch 540 285");
                Assert.Contains("Glass Crash", game.Send("up"));
            }
            game.Send("click Player ContinueGame", "touch 540 285");
            string last = game.Send("up");
            Assert.DoesNotContain("Glass Crash", last);
            Assert.Contains("Death (Sounds)", last);
        }
    }

    [Fact]
    public void AchievementsOnDeathDuringARoundAndForHoldingStillAndStayingClose()
    {
        string first = new GameRun().Play(GameRun.ToRound.Concat(new[] { "wait 6" }).ToArray());
        Assert.Contains("[GameServices] achievement its_just_a_beginning: 10%", first);
        // One death on a first run gives 10% of its_just_a_beginning.
        Assert.Contains("[GameServices] achievement time_to_play: 100%", first);

        using (Session game = InGame(Player().With("Multipliers", 8).With("iM", 3)))
        {
            game.Send("touch 540 285");
            // About 3.3 s at x8 makes some 26 points: not_bad and x_man unlock, and hell_yeah does
            // not.
            string round = game.Dodge(3.3f);
            Assert.Contains("achievement not_bad: 100%", round);
            Assert.Contains("achievement x_man: 100%", round);
            Assert.DoesNotContain("achievement hell_yeah", round);
        }
        using (Session game = InGame(Player(3)))
        {
            game.Send("touch 540 285");
            game.Dodge(1);
            // A move starts the count again; held still, 2.5 s gives slowpoke and 5 s petrified.
            Assert.DoesNotContain("slowpoke", game.Send("wait 2", "move 150 150", "wait 2"));
            // After the move, 2 s plus 0.6 s makes 2.6 s held still, past 2.5 s; another 2.5 s
            // makes 5.1 s, past 5.
            string still = game.Send("wait 0.6");
            Assert.Contains("achievement slowpoke: 100%", still);
            Assert.DoesNotContain("petrified", still);
            Assert.Contains("achievement petrified: 100%", game.Send("wait 2.5"));
        }
        // With seed 19, five bad bonuses come in a row from x32 down to x1; with seed 20, a good
        // one comes between them.
        foreach ((int seed, bool unlocks) in new[] { (19, true), (20, false) })
        {
            // Five bad hits in a row from x32 down to x1, while new bonuses appear; a good hit
            // between them (seed 20) starts the streak again.
            using (Session game = InGame(Player(seed).With("Multipliers", 32).With("iM", 5)))
            {
                game.Send("touch 540 285");
                Assert.Equal(unlocks, game.Dodge(90, true, "back_to_the_future").Contains("achievement back_to_the_future: 100%"));
            }
        }
        using (Session game = InGame(Player()))
        {
            game.Send("touch 540 285");
            string round = game.Dodge(25, keep: 600);
            Assert.DoesNotContain("Death (Sounds)", round);
            Assert.Contains("achievement duet: 100%", round);
            // The duet achievement is also stored as DUET = 1.
            Assert.Equal("1", GameRun.Pref(game.Send("prefs"), "DUET"));
        }
    }

    [Fact]
    public void DeathAchievementsChainOneAfterAnother()
    {
        using (Session game = InGame(Player()))
        {
            for (int death = 0; death < 10; death++)
            {
                // Ten quick lifts, each followed by Restart; Log keeps the output of all of them.
                game.Send("touch 540 285", "up", "wait 0.1", "click GameController Restart", "wait 0.1");
            }
            string log = game.Log.ToString();
            Assert.Contains("achievement huh_too_simple: 100%", log);
            Assert.Contains("achievement its_just_a_beginning: 100%", log);
            // The tenth death fills the first step and, in the same check, starts the next.
            Assert.Equal(1, GameRun.Count(log, "achievement play_hard_go_pro"));
            Assert.True(log.IndexOf("achievement play_hard_go_pro: 2%") > log.IndexOf("achievement its_just_a_beginning: 100%"));
            Assert.DoesNotContain("oh_god", log);
        }
    }

    [Fact]
    public void TutorialShowsToNewPlayersHidesOnATouchOrBackAndComesBackAfterIdling()
    {
        using (Session game = new Session(new GameRun()))
        {
            // A fresh run shows the tutorial once the preloader is done; a touch at 900,1500, away
            // from the piece, hides it.
            Assert.Contains("TutorialHeader: How to play", game.Send("wait 3", "show"));
            Assert.DoesNotContain("TutorialHeader", game.Send("touch 900 1500", "up", "show"));
            Assert.DoesNotContain("TutorialHeader", game.Send("wait 3.5", "show"));
            // It stays hidden 3.5 s after the touch and is back after 4.5 s of idling.
            Assert.Contains("TutorialHeader", game.Send("wait 1", "show"));
            Assert.DoesNotContain("TutorialHeader", game.Send("key Escape", "show"));
            // The toggle shows it only after a touch that missed the piece.
            Assert.DoesNotContain("TutorialHeader", game.Send("click Tutorial TutorialToggle", "show"));
            Assert.Contains("TutorialHeader", game.Send("touch 900 1500", "up", "click Tutorial TutorialToggle", "show"));
            Assert.DoesNotContain("TutorialHeader", game.Send("click Tutorial TutorialToggle", "show"));
        }
        // Player stores 3 deaths, so the tutorial never shows in Game.
        Assert.DoesNotContain("TutorialHeader", Player().Play("wait 3", "load Game", "wait 1", "show"));
    }
}
