using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene, made in code as its scene file would hold it: the piece, the enemy, the
/// background, the HUD and the panels, the tutorial, and the prefabs the scripts instantiate.
/// Buttons (host's `click`): GameController, Player, Tutorial, IAP, Everyplay and GameCanvas.
/// </summary>
static class GameScene
{
    public static void Build()
    {
        // Prefabs first: kept out of the scene, copied in by Instantiate.
        GameObject playerDeath = Burst("PlayerDeath");
        GameObject enemyDeath = Burst("EnemyDeath");
        GameObject bonus = BonusPrefab();
        GameObject enemyClone = EnemyClonePrefab(enemyDeath);

        // Camera: shakes on wall hits; CameraSides builds the walls at the view's edges.
        Camera camera = SceneKit.MainCamera();
        camera.backgroundColor = Color.black;
        // A stiff, well-damped spring (per second) that settles in about half a second: the walls
        // are the camera's children and shake with it.
        ScreenShaker shaker = camera.gameObject.AddComponent<ScreenShaker>();
        shaker.Drag = 15;
        shaker.Elasticity = 250;
        CameraSides sides = camera.gameObject.AddComponent<CameraSides>();
        sides.material = SceneKit.Placeholder<PhysicsMaterial2D>("Bounce");
        sides.colDepth = 4;

        // Background: BackgroundController and the generator colour its particle systems.
        GameObject background = SceneKit.Make("Background", null, 0, 0, "Background");
        ParticleSystem enemyBack = SceneKit.Particles("EnemyBack", background.transform);
        ParticleSystem playerBack = SceneKit.Particles("PlayerBack", background.transform);
        background.AddComponent<BackgroundController>();
        GameObject sparks = SceneKit.Make("Sparks", null, 0, 0);
        SceneKit.Particles("Spark", sparks.transform);
        sparks.AddComponent<RandomColor>();

        // The canvas (its Animator plays the panels: iAP, Everyplay, Custom) and the recording object
        // come before the piece: their Starts collect the share buttons under DeathUI, which the
        // piece's Start then hides.
        GameObject canvas = SceneKit.Make("GameCanvas");
        Animator canvasAnimator = canvas.AddComponent<Animator>();
        GameObject everyplay = SceneKit.Make("Everyplay");

        // The piece. No Rigidbody2D: it is moved by the finger, and the enemy's body collides with it.
        GameObject player = SceneKit.Make("Player", null, 0, -4.5f, "Player");
        player.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        player.AddComponent<CircleCollider2D>().radius = 0.5f;
        SceneKit.Sprite("PlayerSprite", player.transform);
        SceneKit.Sprite("PlayerGlow", player.transform);
        PointForceComponent gravity = SceneKit.Make("GravityCenter", player.transform).AddComponent<PointForceComponent>();
        gravity.enabled = false;
        // Added here so its Start runs before TutorialController's, which may hide the piece.
        CharacterControllerScript piece = player.AddComponent<CharacterControllerScript>();

        // The enemy: named exactly "Enemy" (EnemyController counts the duet only for it).
        GameObject enemy = SceneKit.Make("Enemy", null, 0, 3.5f, "Enemy");
        enemy.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        enemy.AddComponent<Rigidbody2D>().isKinematic = false;
        enemy.AddComponent<CircleCollider2D>().radius = 0.5f;
        SceneKit.Sprite("EnemySprite", enemy.transform);
        SceneKit.Particles("EnemyTrail", enemy.transform);
        EnemyController enemyController = enemy.AddComponent<EnemyController>();
        SetEnemy(enemyController, enemyDeath);
        enemy.AddComponent<ThrowBonus>().bonus = bonus;

        // The multiplier over the field: text, and a dial whose hands turn with the multiplier.
        GameObject bonusText = SceneKit.Make("Bonus_Text", null, 0, 5.3f);
        SceneKit.Text("Multiplier", bonusText.transform, "x 1");
        GameObject dial = SceneKit.Make("Dial", bonusText.transform);
        DialController dialController = dial.AddComponent<DialController>();
        dialController.minutes = SceneKit.Sprite("Minutes", dial.transform).gameObject.AddComponent<Rotation>();
        dialController.seconds = SceneKit.Sprite("Seconds", dial.transform).gameObject.AddComponent<Rotation>();
        dialController.seconds.mirror = true;
        BonusTextBlink blink = bonusText.AddComponent<BonusTextBlink>();
        blink.dial = dial.transform;
        bonusText.SetActive(false);

        // On the canvas: the death fade, the HUD, and DeathUI, active as built (the piece hides it).
        Image deathFade = SceneKit.Make("DeathFade", canvas.transform).AddComponent<Image>();
        deathFade.color = new Color(0, 0, 0, 0);

        GameObject hud = SceneKit.Make("HUD", canvas.transform);
        TextMeshProUGUI score = SceneKit.UIText("Score", hud.transform, "0.0");
        score.gameObject.AddComponent<Animator>();
        TextMeshProUGUI multiplierText = SceneKit.UIText("MultiplierText", hud.transform, "x1");
        GameObject tutorialButton = UiButton("TutorialButton", hud.transform);

        GameObject deathUI = SceneKit.Make("DeathUI", canvas.transform);
        TextMeshProUGUI lostText = SceneKit.UIText("LostText", deathUI.transform);
        TextMeshProUGUI bestScoreText = SceneKit.UIText("BestScore", deathUI.transform, "0.0");
        GameObject newScore = SceneKit.UIText("NewScore", deathUI.transform, "NEW").gameObject;
        GameObject newBest = SceneKit.UIText("NewBest", deathUI.transform, "NEW").gameObject;
        newScore.SetActive(false);
        newBest.SetActive(false);
        foreach (string name in new[] { "RestartButton", "MenuButton", "MultiplierButton", "RateButton",
            "MoreAppsButton", "LeaderboardsButton", "AchievementsButton", "CustomButton" })
        {
            UiButton(name, deathUI.transform);
        }
        GameObject social = SceneKit.Make("Social", deathUI.transform);
        foreach (string name in new[] { "FacebookButton", "TwitterButton", "InstagramButton", "OtherButton" })
        {
            UiButton(name, social.transform, "NoColor");
        }

        // The revive offer: countdown, credits, Continue and Lose.
        GameObject preDeathUI = SceneKit.Make("PreDeathUI", canvas.transform);
        Animator preDeathAnim = preDeathUI.AddComponent<Animator>();
        TextMeshProUGUI reviveTimer = SceneKit.UIText("ReviveTimer", preDeathUI.transform, "10");
        TextMeshProUGUI creditsCount = SceneKit.UIText("CreditsCount", preDeathUI.transform);
        UiButton("ContinueButton", preDeathUI.transform);
        UiButton("LoseButton", preDeathUI.transform);
        preDeathUI.SetActive(false);
        GameObject reviveClock = SceneKit.Make("ReviveClock", canvas.transform);
        reviveClock.AddComponent<Image>();
        reviveClock.AddComponent<Rotation>().speed = 1;
        reviveClock.SetActive(false);

        // Recording panel and its watch panel; the canvas closes the watch panel.
        EveryplayFaceCamSettings faceCam = everyplay.AddComponent<EveryplayFaceCamSettings>();
        GameObject everyplayPanel = SceneKit.Make("EveryplayPanel", everyplay.transform);
        GameObject everyplayHint = SceneKit.Sprite("EveryplayHint", everyplayPanel.transform).gameObject;
        UiButton("OffButton", everyplayPanel.transform);
        UiButton("AudioOnlyButton", everyplayPanel.transform);
        UiButton("FaceCamButton", everyplayPanel.transform);
        GameObject watchUI = SceneKit.Make("EveryplayWatchUI", everyplay.transform);
        Button shareReplay = UiButton("ShareReplayButton", watchUI.transform).GetComponent<Button>();
        watchUI.SetActive(false);
        EveryplayController everyplayController = everyplay.AddComponent<EveryplayController>();
        everyplayController.EveryplayCanvas = everyplayPanel;
        everyplayController.TutorialObject = everyplayHint;
        everyplayController.EveryplayWatchUI = watchUI;
        everyplayController.SocialButtons = social;
        everyplayController.Everyplay_Anim = canvasAnimator;
        everyplayController.everyPlayShare = shareReplay;
        StopEveryplayRecording stopRecording = canvas.AddComponent<StopEveryplayRecording>();
        stopRecording.EveryplayWatchUI = watchUI;
        stopRecording.efcs = faceCam;
        stopRecording.SocialButtons = social;
        canvas.AddComponent<InversionAnimator>();

        // Purchase panel.
        GameObject iap = SceneKit.Make("IAP");
        GameObject xBlock = UiButton("XBlock", iap.transform);
        GameObject restoreButton = UiButton("RestoreButton", iap.transform);
        UiButton("BuyButton", iap.transform);
        IAPBase iapBase = iap.AddComponent<IAPBase>();
        iapBase.appPurchasingPacks = new[] { "credits_10" };
        iapBase.iAPControlAnimator = canvasAnimator;
        iapBase.xBlock = xBlock;
        iapBase.restoreButton = restoreButton;
        iapBase.score = score.gameObject;

        AdsController ads = SceneKit.Make("Ads").AddComponent<AdsController>();

        // The controller object: set-up, generation, achievements, sharing.
        GameObject controller = SceneKit.Make("GameController", null, 0, 0, "GameController");
        GameController game = controller.AddComponent<GameController>();
        game.player = player;
        game.enemy = enemy;
        game.backgroundEnemyParticles = enemyBack;
        game.backgroundPalayerParticles = playerBack;
        game.multiplierText = multiplierText;
        game.multipliers = new List<int> { 1, 2, 4, 8, 16, 32 };
        game.CanvasAnimator = canvasAnimator;
        GenerationController generation = controller.AddComponent<GenerationController>();
        generation.player = player;
        generation.enemy = enemy;
        generation.enemyClone = enemyClone;
        generation.bonus = bonus;
        generation.playersBack = playerBack;
        generation.enemysBack = enemyBack;
        generation.alpha = 0.4f;
        generation.colorsBlockOne = new[] { new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.7f, 0.6f), new Color(0.4f, 0.2f, 0.8f) };
        generation.colorsBlockTwo = new[] { new Color(0.9f, 0.6f, 0.1f), new Color(0.9f, 0.3f, 0.5f), new Color(0.5f, 0.9f, 0.2f) };
        generation.colorsBlockThree = new[] { new Color(0.9f, 0.1f, 0.1f), new Color(1f, 0.9f, 0.1f), new Color(1f, 1f, 1f) };
        controller.AddComponent<AchievementsController>();
        SharingController sharing = controller.AddComponent<SharingController>();
        sharing.isMenu = false;
        sharing.social = social;

        // The tutorial: the "Tutorial" object stays active; its child is what shows and hides.
        GameObject tutorialObject = SceneKit.Make("Tutorial");
        GameObject tutorialRoot = SceneKit.Make("TutorialRoot", tutorialObject.transform);
        TutorialController tutorial = tutorialObject.AddComponent<TutorialController>();
        tutorial.tutorial = tutorialRoot;
        tutorial.header = SceneKit.Text("TutorialHeader", tutorialRoot.transform, "How to play", 0, 5);
        tutorial.Rule = SceneKit.Text("TutorialRule", tutorialRoot.transform, "Hold your piece and dodge the ball", 0, 3);
        tutorial.bonusesHeader = SceneKit.Text("TutorialBonuses", tutorialRoot.transform, "Bonuses", 0, -1);
        tutorial.Good = SceneKit.Text("TutorialGood", tutorialRoot.transform, "Your colour: multiplier up", 1, -2.5f);
        tutorial.Bad = SceneKit.Text("TutorialBad", tutorialRoot.transform, "Enemy colour: multiplier halved", 1, -4);
        tutorial.playerT = SceneKit.Make("PlayerPicture", tutorialRoot.transform, 0, 1);
        SceneKit.Sprite("PlayerPictureSprite", tutorial.playerT.transform);
        tutorial.enemyT = SceneKit.Make("EnemyPicture", tutorialRoot.transform, 0, 4);
        SceneKit.Sprite("EnemyPictureSprite", tutorial.enemyT.transform);
        tutorial.goodBonusS = SceneKit.Sprite("GoodBonusPicture", tutorialRoot.transform, -2, -2.5f);
        tutorial.goodBonus = tutorial.goodBonusS.gameObject;
        tutorial.badBonusS = SceneKit.Sprite("BadBonusPicture", tutorialRoot.transform, -2, -4);
        tutorial.player = player;
        tutorial.enemy = enemy;
        tutorial.toHide = hud;
        tutorial.timerStart = 4;

        // The piece's script points at nearly everything above.
        piece.enemy = enemy;
        piece.playerDeath = playerDeath;
        piece.deathUI = deathUI;
        piece.score = score;
        piece.deathFade = deathFade;
        piece.lostTextStrings = new[] { "You lost", "Try again", "So close" };
        piece.bestScoreText = bestScoreText;
        piece.lostText = lostText;
        piece.bonusText = bonusText;
        piece.gravityCenter = gravity;
        piece.gravityPower = 2;
        piece.tutorial = tutorial;
        piece.GameAnimator = canvasAnimator;
        piece.news = new[] { newScore, newBest };
        piece.adsController = ads;
        piece.preDeathUI = preDeathUI;
        piece.ReviveTimer = reviveTimer;
        piece.ReviveTimerTime = 10;
        piece.preDeathAnim = preDeathAnim;
        piece.CreditsCount = creditsCount;
        piece.ReviveHide = new[] { tutorialButton, multiplierText.gameObject };
        piece.ReviveShow = new[] { reviveClock };
        piece.IapBase = iapBase;
    }

    static void SetEnemy(EnemyController enemy, GameObject enemyDeath)
    {
        enemy.MinimumVerticalMovement = 0.2f;
        enemy.maxSpeed = 10;
        enemy.rotationSpeed = 1;
        enemy.enemyDeath = enemyDeath;
        enemy.duetTime = 20;
    }

    /// <summary>A UI button on its own object (the host's click goes to the script's object).</summary>
    static GameObject UiButton(string name, Transform parent, string tag = null)
    {
        GameObject go = SceneKit.Make(name, parent, 0, 0, tag);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go;
    }

    /// <summary>A one-shot particle burst prefab that removes itself when done.</summary>
    static GameObject Burst(string name)
    {
        GameObject go = SceneKit.Make(name);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        ps.loop = false;
        ps.duration = 0.5f;
        go.AddComponent<ParticlesDelete>();
        return SceneKit.Prefab(go);
    }

    /// <summary>The extra ball: removes itself after a while, at which the others speed up.</summary>
    static GameObject EnemyClonePrefab(GameObject enemyDeath)
    {
        GameObject go = SceneKit.Make("EnemyClone", null, 0, 0, "Enemy");
        go.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        go.AddComponent<Rigidbody2D>().isKinematic = false;
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        SceneKit.Sprite("EnemySprite", go.transform);
        SceneKit.Particles("EnemyTrail", go.transform);
        SetEnemy(go.AddComponent<EnemyController>(), enemyDeath);
        DestroyDublicate dublicate = go.AddComponent<DestroyDublicate>();
        dublicate.enemyDeathParticle = enemyDeath;
        dublicate.destroyTimeRepeat = 3;
        return SceneKit.Prefab(go);
    }

    /// <summary>The bonus ball, its +1 / ÷2 text and its bursts.</summary>
    static GameObject BonusPrefab()
    {
        TextMeshPro addText = SceneKit.Text("AddText", null, "+1");
        addText.fontSize = 2;
        addText.gameObject.AddComponent<DeleteText>();
        SceneKit.Prefab(addText.gameObject);

        GameObject go = SceneKit.Make("Bonus", null, 0, 0, "Bonus");
        go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        go.AddComponent<Rigidbody2D>().isKinematic = false;
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        go.AddComponent<SpriteRenderer>().sprite = SceneKit.Placeholder<Sprite>("Bonus");
        go.AddComponent<Animator>();
        SceneKit.Particles("BonusGlow", go.transform);
        SceneKit.Particles("BonusTrail", go.transform);
        Bonus bonus = go.AddComponent<Bonus>();
        bonus.maxChangesCount = 4;
        bonus.addText = addText.gameObject;
        bonus.goodBonusPS = Burst("GoodBonusBurst");
        bonus.badBonusPS = Burst("BadBonusBurst");
        BonusPhysics physics = go.AddComponent<BonusPhysics>();
        physics.maxSpeed = 4;
        physics.MinimumVerticalMovement = 0;
        physics.rotationSpeed = 1;
        return SceneKit.Prefab(go);
    }
}
