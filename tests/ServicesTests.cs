/*
 * Plays in-game and menu scenarios against the ad, purchase, sharing, rating, recording and
 * credits features. Most of them run through a Session opened by GameTests.InGame, so several Send
 * calls act on one running game. The assertions search the returned log text for entries, their
 * order, dialog titles and stored prefs. BeatTheBest wraps one round from touch to restart and
 * handles the revive offer when it appears, so the rating cases can repeat rounds. The recording
 * case ends by switching to GameTests.InProcess and reading Unity Button objects directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Purchases, ads, sharing, the rating prompt, More Apps, recording, the credits
/// scene and the decorations.</summary>
public class ServicesTests
{
    [Fact]
    public void PurchasePanelShowsHidesOnBackAndBuyingPremiumAnswersUnpaid()
    {
        using (Session game = GameTests.InGame(GameTests.Player()))
        {
            // Show_Purchase_Flow plays the panel's show animation; Escape then plays the hide
            // animation and stays in the scene.
            Assert.Contains("[Animator] GameCanvas: iAP_Show", game.Send("click IAP Show_Purchase_Flow"));
            string back = game.Send("key Escape", "wait 0.6");
            Assert.Contains("[Animator] GameCanvas: iAP_Hide", back);
            Assert.DoesNotContain("Menu loaded", back);
            // Buying the premium item reports not paid, hides the panel after that, raises an
            // error dialog and leaves Pro at 0.
            string bought = game.Send("click IAP Show_Purchase_Flow", "click IAP Purchase", "wait 0.1", "prefs");
            Assert.Contains("not paid", bought);
            Assert.True(bought.LastIndexOf("iAP_Hide") > bought.IndexOf("not paid"));
            Assert.Contains("[Dialog] Error", bought);
            Assert.Equal("0", GameRun.Pref(bought, "Pro"));
            Assert.Contains("[Billing] restore: nothing to restore", game.Send("click IAP Restore"));
        }
    }

    [Fact]
    public void BackDoesNothingWhileTheInterstitialShows()
    {
        using (Session game = GameTests.InGame(GameTests.Player().With("Deaths", 5)))
        {
            // With Deaths at 5, lifting the finger ends the round and an interstitial is shown.
            Assert.Contains("[Heyzap] interstitial shown", game.Send("touch 540 285", "up"));
            // While the interstitial is open Escape leaves nothing; after it closes, the same key
            // loads Menu.
            Assert.DoesNotContain("Menu loaded", game.Send("wait 0.1", "key Escape", "wait 0.6"));
            Assert.Contains("[Heyzap] interstitial closed", game.Send("close"));
            Assert.Contains("[Scene] Menu loaded", game.Send("key Escape", "wait 0.6"));
        }
    }

    [Fact]
    public void SharingPostsAScreenshotWithTheBestScoreAndUnlocksPaparazzi()
    {
        string game = GameTests.Player().With("BestScore", 12.34f).Play("wait 3", "load Game", "wait 1",
            "click GameController ShareFacebook", "click GameController ShareTwitter", "click GameController ShareInstagram",
            "click GameController ShareOther", "wait 0.1");
        foreach (string network in new[] { "Facebook", "Twitter", "Instagram", "other" })
        {
            // Each network's post carries the best score to one decimal and a 1080x960 image from
            // the game scene; from the menu the image is 1080x1011.
            Assert.Matches(@"\[Share\] " + network + @".*12\.3.*\(image 1080x960\)", game);
        }
        Assert.Contains("achievement paparazzi: 100%", game);
        string menu = GameTests.Player().With("BestScore", 12.34f).Play("wait 3", "click Sharing ShareTwitter", "wait 0.1");
        Assert.Matches(@"\[Share\] Twitter.*\(image 1080x1011\)", menu);
    }

    /// <summary>A round at x32 that lasts long enough to beat the best score, then the finger lifts.</summary>
    static string BeatTheBest(Session game, float seconds)
    {
        game.Send("touch 540 285");
        game.Dodge(seconds);
        string end = game.Send("up", "wait 0.1");
        // Glass Crash marks the revive offer, and LoseButton declines it so the round still ends
        // in death.
        if (end.Contains("Glass Crash"))
        {
            // Past 5 deaths the revive is offered first.
            end += game.Send("click Player LoseButton", "wait 0.1");
        }
        Assert.Contains("Death (Sounds)", end);
        game.Send("click GameController Restart", "wait 0.2");
        return end;
    }

    [Fact]
    public void RatingPromptLaterAsksAgainRateOpensTheStoreNeverStopsIt()
    {
        // Multipliers 32 at index 5, a stored best of 150.5 and isPro 1 are the start state; the
        // round lengths of 5, 6 and 7 s grow call by call.
        GameRun run = GameTests.Player().With("Multipliers", 32).With("iM", 5).With("BestScore", 150.5f).With("isPro", 1);
        using (Session game = GameTests.InGame(run))
        {
            Assert.Contains("[Dialog] Rate", BeatTheBest(game, 5));
            // Later leaves CanRate at 0, so the next beaten best asks again; rate opens the store
            // and sets CanRate to 1, and after that no prompt appears.
            Assert.Equal("0", GameRun.Pref(game.Send("answer later", "prefs"), "CanRate"));
            Assert.Contains("[Dialog] Rate", BeatTheBest(game, 6));
            string rated = game.Send("answer rate", "prefs");
            Assert.Contains("[Application] open market://details?id=", rated);
            Assert.Equal("1", GameRun.Pref(rated, "CanRate"));
            Assert.DoesNotContain("[Dialog] Rate", BeatTheBest(game, 7));
        }
        using (Session game = GameTests.InGame(GameTests.Player().With("Multipliers", 32).With("iM", 5).With("BestScore", 150.5f).With("isPro", 1)))
        {
            BeatTheBest(game, 5);
            // Never sets CanRate to 1 at once, with the same result as rating.
            Assert.Equal("1", GameRun.Pref(game.Send("answer never", "prefs"), "CanRate"));
            Assert.DoesNotContain("[Dialog] Rate", BeatTheBest(game, 6));
        }
    }

    [Fact]
    public void MoreAppsIsCachedShownAndBlocksBackUntilClosed()
    {
        using (Session game = GameTests.InGame(GameTests.Player()))
        {
            // Caching is already logged while the game starts, before any click.
            Assert.Contains("[Chartboost] caching More Apps", game.Log.ToString());
            Assert.Contains("More Apps shown", game.Send("click GameController ShowMoreApps"));
            Assert.DoesNotContain("Menu loaded", game.Send("key Escape", "wait 0.6"));
            Assert.Contains("More Apps closed", game.Send("close"));
            Assert.Contains("[Scene] Menu loaded", game.Send("key Escape", "wait 0.6"));
        }
    }

    [Fact]
    public void RecordingFaceCamWithPermissionARecordedRoundItsSharingAndTheWatchPanel()
    {
        using (Session game = GameTests.InGame(GameTests.Player().With("BestScore", 12.34f)))
        {
            Assert.Contains("face cam permission asked", game.Send("click Everyplay FaceCam"));
            // Declining permission starts no face-cam session, even after a restart; a second
            // FaceCam request answered yes grants permission and starts one.
            Assert.DoesNotContain("session started", game.Send("answer no", "click GameController Restart", "wait 0.2", "click Everyplay FaceCam"));
            string granted = game.Send("answer yes");
            Assert.Contains("granted", granted);
            Assert.Contains("face cam session started", granted);
            Assert.Contains("recording started", game.Send("touch 540 285"));
            // A death stops the round's recording and shows the watch panel, and its replay share
            // carries the round score and the best as 12.3.
            string death = game.Send("wait 0.5", "up", "wait 0.1");
            Assert.Contains("recording stopped", death);
            Assert.Contains("[Animator] GameCanvas: Everyplay_Show", death);
            Assert.Matches(@"sharing replay: .*score=[0-9]+\.[0-9].*bestscore=12\.3", game.Send("click Everyplay ShareEveryplay"));
            Assert.Contains("face cam session stopped", game.Send("click GameCanvas EveryPlayStop"));
            // OFF keeps recording from starting on the next touch, and AudioOnly makes it start
            // again.
            game.Send("click GameCanvas HideEveryplayWatchUI", "click GameController Restart", "wait 0.2", "click Everyplay OFF");
            Assert.DoesNotContain("recording started", game.Send("touch 540 285", "wait 0.2"));
            game.Send("up", "click GameController Restart", "wait 0.2", "click Everyplay AudioOnly");
            Assert.Contains("recording started", game.Send("touch 540 285"));
        }
        // In this process (`show` prints no button state): EveryPlayStop locks the four share
        // buttons, and either way out frees them.
        GameTests.InProcess();
        // Share buttons are told apart by the NoColor tag.
        Button[] share = ((Button[])Resources.FindObjectsOfTypeAll(typeof(Button))).Where(b => b.tag == "NoColor").ToArray();
        // Each pass locks the four buttons with EveryPlayStop, then frees them through one exit:
        // hiding the panel or sharing the replay.
        foreach ((string name, string unlock) in new[] { ("GameCanvas", "HideEveryplayWatchUI"), ("Everyplay", "ShareEveryplay") })
        {
            GameObject.Find("GameCanvas").SendMessage("EveryPlayStop");
            Assert.Equal(4, share.Count(b => !b.interactable));
            GameObject.Find(name).SendMessage(unlock);
            Assert.Equal(4, share.Count(b => b.interactable));
        }
    }

    [Fact]
    public void CreditsPlayTheSoundtrackCycleTheTextsAndGoBack()
    {
        using (Session credits = new Session(GameTests.Player()))
        {
            string opened = credits.Send("wait 3", "load Credits", "wait 0.1", "show");
            Assert.Contains("(Credits)", opened);
            Assert.Equal("Thank You", GameRun.Shown(opened, "Song"));
            Assert.Equal("Credits", GameRun.Shown(opened, "Title"));
            // NextSong toggles between the two tracks, so two clicks return to Thank You.
            Assert.Equal("Last Song", GameRun.Shown(credits.Send("click CreditsController NextSong", "show"), "Song"));
            Assert.Equal("Thank You", GameRun.Shown(credits.Send("click CreditsController NextSong", "show"), "Song"));
            Assert.Contains("[Application] open https://play.google.com/store/music/album/", credits.Send("click CreditsController BuyAlbum"));
            // After seven seconds the title has moved from Credits to Music.
            Assert.Equal("Music", GameRun.Shown(credits.Send("wait 7", "show"), "Title"));
            Assert.Contains("[Scene] Menu loaded", credits.Send("key Escape", "wait 0.6"));
        }
    }

    [Fact]
    public void ScrollableListLaysOutItsItems()
    {
        string menu = GameTests.Player().Play("wait 3", "show");
        // The list lays out four achievement items.
        Assert.Equal(4, GameRun.Count(menu, "ListItemLabel: Achievement"));
    }
}
