/*
 * Drives whole launches through GameRun.Play, which takes scripted commands (waits, shows, scene
 * loads, pushes, prefs dumps) and returns the log text that the assertions search. A second Play
 * on the same GameRun is a later launch over the prefs the first one stored, so both the first-run
 * and the returning paths are reached. With presets prefs so that a run can start as returning or
 * with chosen volumes.
 */
using System.Linq;
using Xunit;

/// <summary>The launch, the splash, reminders, analytics and the persistent audio.</summary>
public class LaunchTests
{
    [Fact]
    public void FirstRunWritesDefaultsAndOpensGameAfterTheFadeLaterRunsOpenMenuAndPushesAddCredits()
    {
        GameRun run = new GameRun();
        // On a first run the Game scene is asserted only after the splash fade, with three seconds
        // of waits in all.
        string first = run.Play("wait 2", "show", "wait 1", "prefs");
        Assert.Contains("[Heyzap] start", first);
        Assert.Contains("scene: Preloader", first);
        Assert.Contains("[Scene] Game loaded", first);
        Assert.Equal("1", GameRun.Pref(first, "Runs"));
        Assert.Equal("3", GameRun.Pref(first, "Credits"));
        Assert.Equal("1", GameRun.Pref(first, "Vibration"));
        Assert.Equal("1", GameRun.Pref(first, "Multipliers"));

        // Runs is now 1, so this launch opens Menu instead, and the pushed 5 credits add to the
        // stored 3 to give 8.
        string second = run.Play("wait 3", "push credits 5", "prefs");
        Assert.Contains("[Scene] Menu loaded", second);
        Assert.DoesNotContain("[Scene] Game loaded", second);
        Assert.Equal("2", GameRun.Pref(second, "Runs"));
        Assert.Equal("8", GameRun.Pref(second, "Credits"));
    }

    [Fact]
    public void PushWithoutWholeNumberCreditsAddsNone()
    {
        GameRun run = new GameRun();
        // Neither a non-numeric amount nor a different key changes Credits from its first-run 3.
        string output = run.Play("wait 3", "push credits lots", "push gift 5", "prefs");
        Assert.Equal("3", GameRun.Pref(output, "Credits"));
    }

    [Fact]
    public void SplashPlaysTheMovieThenOpensMenu()
    {
        string output = new GameRun().Play("wait 3", "load Splash", "wait 1");
        int movie = output.IndexOf("[Handheld] movie splash.mp4");
        Assert.True(movie > 0);
        Assert.True(output.LastIndexOf("[Scene] Menu loaded") > movie);
    }

    [Fact]
    public void PauseSchedulesThreeRemindersAndFocusCancelsThem()
    {
        using (Session game = new Session(new GameRun()))
        {
            game.Send("wait 3");
            string paused = game.Send("pause");
            Assert.Equal(3, GameRun.Count(paused, "[Notification] scheduled"));
            // The three delays are one day, one week and four weeks in seconds.
            Assert.Contains("scheduled in 86400 s", paused);
            Assert.Contains("scheduled in 604800 s", paused);
            Assert.Contains("scheduled in 2419200 s", paused);
            Assert.EndsWith("cancelled 3", game.Send("resume").Trim());
        }
    }

    [Fact]
    public void AnalyticsStartsAndEachGameOverSendsTheRound()
    {
        string output = new GameRun().Play(GameRun.ToRound.Concat(new[] { "wait 6" }).ToArray());
        Assert.Contains("[Analytics] start YOUR_UNITY_ANALYTICS_APP_ID", output);
        Assert.Matches(@"\[Analytics\] gameOver score=[0-9.]+, bestscore=[0-9.]+, multiplier=1, deaths=1", output);
    }

    [Fact]
    public void MusicFollowsTheSceneAtTheStoredVolumesAndTheMultiplier()
    {
        // Runs 1 sends the launch to Menu; the asserted volumes fit (v + 6) / 6, so -3 gives 0.5
        // and -1.5 gives 0.75.
        GameRun run = new GameRun().With("Music", -3f).With("Sound", -1.5f).With("Multipliers", 8).With("Runs", 1).With("BestScore", 1f);
        string output = run.Play("wait 3", "load Game", "wait 1", "load Credits", "wait 1");
        Assert.Contains("[AudioSource] MusicSource plays menu at volume 0.5", output);
        Assert.Contains("MusicController plays Main Theme (Menu)", output);
        Assert.Contains("[MasterAudio] SoundEffects volume 0.75", output);
        Assert.Contains("[AudioSource] MusicSource plays game at volume 0.5", output);
        Assert.Contains("(Two)", output);
        Assert.Contains("[AudioSource] MusicSource plays credits", output);
        Assert.Contains("(Credits)", output);
    }
}
