/*
 * Covers the menu scene for a returning player: the stored stats it prints, the language and
 * vibration settings, the buttons that fade into other scenes, the swipeable screens, the settings
 * panel, the volume knobs, and the sign-in and store links. Most cases start from Returning. They
 * read results back through GameRun.Shown for displayed text, GameRun.Pref for stored prefs and
 * Session.Where for object positions. A Session keeps one launch open across several Send calls,
 * so state carries from one call to the next.
 */
using Xunit;

/// <summary>The menu's stats, settings, buttons, screens and services.</summary>
public class MenuTests
{
    /// <summary>
    /// Runs 1 makes the launch open Menu rather than the first-run Game scene; BestScore and
    /// Vibration give the stats and the toggle known starting values.
    /// </summary>
    static GameRun Returning()
    {
        return new GameRun().With("Runs", 1).With("BestScore", 12.34f).With("Vibration", 1);
    }

    [Fact]
    public void MenuShowsTheStoredStatsAndAppliesTheVolumes()
    {
        GameRun run = Returning().With("LastScore", 3.5f).With("Deaths", 4).With("Suicides", 2)
            .With("GoodBonusCount", 7).With("BadBonusCount", 5).With("GameTime", 3725f).With("Music", -3f);
        string output = run.Play("wait 3", "show");
        // Scores are shown to one decimal, so 12.34 reads 12.3.
        Assert.Equal("12.3", GameRun.Shown(output, "MenuBestScore"));
        Assert.Equal("3.5", GameRun.Shown(output, "MenuLastScore"));
        Assert.Equal("12.3", GameRun.Shown(output, "StatsBestScore"));
        Assert.Equal("4", GameRun.Shown(output, "Deaths"));
        Assert.Equal("2", GameRun.Shown(output, "Suicides"));
        Assert.Equal("7", GameRun.Shown(output, "GoodBonuses"));
        Assert.Equal("5", GameRun.Shown(output, "BadBonuses"));
        // GameTime is seconds split into hours, minutes and seconds, so 3725 is 1 h, 2 min and 5
        // s.
        Assert.Equal("01 02 05", GameRun.Shown(output, "GameTime"));
        Assert.Equal("en", GameRun.Shown(output, "LanguageText"));
        Assert.Equal("Enabled", GameRun.Shown(output, "VibrationState"));
        Assert.Contains("[MasterAudio] MusicController volume 0.5", output);
    }

    [Fact]
    public void GameTimePastADayShowsTheWholeHours()
    {
        string output = Returning().With("GameTime", 90000f).Play("wait 3", "show");
        // Hours are not wrapped at 24, so 90000 s reads as exactly 25 h.
        Assert.Equal("25 00 00", GameRun.Shown(output, "GameTime"));
    }

    [Fact]
    public void ChosenLanguageIsKeptAcrossScenesAndRestartsAndSetLanguageAppliesAName()
    {
        GameRun run = Returning();
        // One ChangeLanguage click moves en to es, and the choice survives a trip through Game and
        // back and, below, a new launch on the same GameRun.
        string menu = run.Play("wait 3", "click MenuController ChangeLanguage", "show", "load Game", "wait 1", "load Menu", "wait 1", "show");
        Assert.Equal("es", GameRun.Shown(menu, "LanguageText"));
        Assert.Equal("Activada", GameRun.Shown(menu, "VibrationState"));
        Assert.Contains("[Scene] Game loaded", menu);
        string again = run.Play("wait 3", "show", "click English OnClick");
        Assert.Equal("es", GameRun.Shown(again, "LanguageText"));
        // The show ran before the English click, so the label still reads es there, while the
        // click's own log line ends the output.
        Assert.EndsWith("[Localization] language English", again.Trim());
    }

    [Fact]
    public void UnknownStoredLanguageKeepsTheFirstAndChangeLanguageMovesToTheSecond()
    {
        // The unknown stored code xx matches nothing, so the first language, en, is shown, and one
        // ChangeLanguage step goes to es.
        string output = Returning().With("CurrentLanguage", "xx").Play("wait 3", "show", "click MenuController ChangeLanguage", "show");
        Assert.Contains("LanguageText: en", output);
        Assert.Equal("es", GameRun.Shown(output, "LanguageText"));
    }

    [Fact]
    public void VibrationToggleStoresTheStateAndVibratesWhenSwitchedOn()
    {
        using (Session menu = new Session(Returning()))
        {
            menu.Send("wait 3");
            // Vibration starts at 1, so the first toggle turns it off, stores 0 and does not
            // vibrate; the second toggle turns it on and vibrates.
            string off = menu.Send("click MenuController ChangeVibrationState", "show", "prefs");
            Assert.Equal("Disabled", GameRun.Shown(off, "VibrationState"));
            Assert.Equal("0", GameRun.Pref(off, "Vibration"));
            Assert.DoesNotContain("[Handheld] vibrate", off);
            string on = menu.Send("click MenuController ChangeVibrationState", "show");
            Assert.Equal("Enabled", GameRun.Shown(on, "VibrationState"));
            Assert.Contains("[Handheld] vibrate", on);
        }
    }

    [Fact]
    public void StartAndCreditsButtonsFadeThenLoadAndBackOpensTheExitDialog()
    {
        using (Session menu = new Session(Returning()))
        {
            menu.Send("wait 3");
            // The button only starts a fade, and the scene loads within the next 0.6 s.
            Assert.DoesNotContain("Game loaded", menu.Send("click MenuController StartGame"));
            Assert.Contains("[Scene] Game loaded", menu.Send("wait 0.6"));
            menu.Send("load Menu", "wait 1");
            menu.Send("click MenuController Credits");
            Assert.Contains("[Scene] Credits loaded", menu.Send("wait 0.6"));
            menu.Send("load Menu", "wait 1");
            Assert.Contains("[Dialog] Exit:", menu.Send("key Escape"));
            Assert.Contains("scene: Menu", menu.Send("answer no", "show"));
        }
        GameRun run = Returning();
        // After switching to Spanish the exit dialog is titled Salir; answering yes quits with a
        // non-zero exit code, and the language pref is still stored for the next launch.
        string output = run.Play("wait 3", "click MenuController ChangeLanguage", "key Escape", "answer yes", "show");
        Assert.Contains("[Dialog] Salir answered yes", output);
        Assert.DoesNotContain("scene: Menu", output);
        Assert.NotEqual(0, run.ExitCode);
        Assert.Equal("es", GameRun.Pref(run.Play("prefs"), "CurrentLanguage"));
    }

    [Fact]
    public void SwipesAndTheBackKeyMoveTheCameraBetweenScreens()
    {
        using (Session menu = new Session(Returning()))
        {
            menu.Send("wait 3");
            // Dragging right from x 300 to 900 counts as a swipe and plays the swipe sound.
            Assert.Contains("SoundEffects plays Swipe", menu.Send("touch 300 1000", "move 900 1000", "up"));
            menu.Send("wait 2");
            // Screens sit 1080 apart in knob x: the rightward swipe puts the knob at 990, Escape
            // goes back one screen to -90, and a leftward swipe from there reaches -1170.
            Assert.Equal((990f, 1137f), menu.Where("MusicSliderKnob")[0]);
            menu.Send("key Escape", "wait 2");
            Assert.Equal((-90f, 1137f), menu.Where("MusicSliderKnob")[0]);
            menu.Send("touch 900 1000", "move 300 1000", "up", "wait 2");
            Assert.Equal((-1170f, 1137f), menu.Where("MusicSliderKnob")[0]);
        }
    }

    [Fact]
    public void SettingsChangeColoursMultiplierAndInversionAndResetRestoresThem()
    {
        // Each Settings click steps its index from 0 to 1; at iM 1 the multiplier is 2, shown as
        // x2, and the enemy colour leaves its default string.
        string output = Returning().Play("wait 3", "prefs",
            "click Settings ChangeEnemyColor false", "click Settings ChangePlayerColor false",
            "click Settings ChangeMultiplier false", "click Settings Invert false", "show", "prefs");
        Assert.Equal("1", GameRun.Pref(output, "iE"));
        Assert.Equal("1", GameRun.Pref(output, "iP"));
        Assert.Equal("1", GameRun.Pref(output, "iM"));
        Assert.Equal("2", GameRun.Pref(output, "Multipliers"));
        Assert.Equal("1", GameRun.Pref(output, "Inverted"));
        Assert.Equal("x2", GameRun.Shown(output, "MultiplierText"));
        string enemyColor = GameRun.Pref(output, "EnemyColor");
        Assert.NotEqual("1;0.15686275;0.29411766;1", enemyColor);

        // Starting from changed indexes, ResetToDefaults puts every asserted pref back: the
        // indexes and Inverted to 0, the multiplier to 1 and the enemy colour to its default
        // string.
        string reset = Returning().With("iE", 1).With("Inverted", 1).With("Multipliers", 4).With("iM", 2).Play("wait 3", "click Settings ResetToDefaults", "show", "prefs");
        Assert.Equal("0", GameRun.Pref(reset, "iE"));
        Assert.Equal("0", GameRun.Pref(reset, "Inverted"));
        Assert.Equal("1;0.15686275;0.29411766;1", GameRun.Pref(reset, "EnemyColor"));
        Assert.Equal("x1", GameRun.Shown(reset, "MultiplierText"));
        Assert.Equal("1", GameRun.Pref(reset, "Multipliers"));
    }

    [Fact]
    public void DraggingAKnobSetsAndKeepsTheVolume()
    {
        GameRun run = Returning();
        // SwipeSettings brings the knobs into view at x 990; dragging the music knob to 540 stores
        // -3 (volume 0.5), and dragging the sound knob to 100 stores -6 (volume 0).
        string output = run.Play("wait 3", "click Camera SwipeSettings", "wait 2",
            "touch 990 1137", "move 540 1137", "up", "touch 990 837", "move 100 837", "up", "wait 0.5", "prefs");
        Assert.Equal("-3", GameRun.Pref(output, "Music"));
        Assert.Equal("-6", GameRun.Pref(output, "Sound"));
        Assert.Contains("[MasterAudio] MusicController volume 0.5", output);
        Assert.Contains("[MasterAudio] SoundEffects volume 0", output);
        string again = run.Play("wait 3", "click Camera SwipeSettings", "wait 2", "show");
        // A later launch places the knob at x 540 again from the stored -3.
        Assert.Contains("MusicSliderKnob @ 540,1137", again);
    }

    [Fact]
    public void SignInLeaderboardsAchievementsAndTheSecretPlace()
    {
        // With CanSignIn 0, sign-in is logged only after Menu loads; the secret-place achievement
        // follows it and is reported once for two clicks, and CanSignIn ends at 1.
        string output = Returning().With("CanSignIn", 0).Play("wait 3", "click MenuController SecretPlace",
            "click MenuController ShowAchivments", "click MenuController ShowLeaderBoards", "click MenuController SecretPlace",
            "click MenuController ShowAchivments", "prefs");
        int signIn = output.IndexOf("[GameServices] signed in");
        Assert.True(signIn > output.IndexOf("[Scene] Menu loaded"));
        Assert.Equal(1, GameRun.Count(output, "achievement secret_place: 100%"));
        Assert.True(output.IndexOf("achievement secret_place") > signIn);
        Assert.Contains("[GameServices] leaderboards:", output);
        Assert.Contains("[GameServices] achievements:", output);
        Assert.Equal("1", GameRun.Pref(output, "CanSignIn"));

        // A stored CanSignIn of 1 signs in on launch without any click.
        Assert.Contains("[GameServices] signed in", Returning().With("CanSignIn", 1).Play("wait 3"));
    }

    [Fact]
    public void RateButtonOpensTheStore()
    {
        string output = Returning().Play("wait 3", "click Sharing RateUs true");
        Assert.Contains("[Application] open market://details?id=", output);
    }
}
