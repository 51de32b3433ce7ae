/*
 * Builds the menu scene in code when Player loads the scene registered as "Menu". The scene has
 * three screens placed 7.2 units apart on x, and one camera that slides between them. The main
 * screen holds the title, the scores, the two menu pieces and the background particles. The stats
 * screen holds the counters and the achievements list. The settings screen holds colours, texts,
 * volume sliders and language choices. MenuController, MenuColorsController, IAPBase and
 * SharingController get their objects only through the fields assigned here, so any object added
 * to a screen must also be wired into the right field.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu scene file, made in code: the main screen at x = 0, stats at x = 7.2 and settings at
/// x = -7.2, one camera moving between them.
/// </summary>
static class MenuScene
{
    public static void Build()
    {
        // The camera comes first, so its SwipeDetector reads a touch before the sliders do.
        GameObject camera = SceneKit.MainCamera().gameObject;
        camera.name = "Camera";
        CameraMenuMove move = camera.AddComponent<CameraMenuMove>();
        // Both targets match the screen offsets of 7.2 and -7.2, with the same z of -10 that
        // MainCamera gives, so after a move the camera is centred on the stats or the settings
        // screen.
        move.moveToRight = new Vector3(7.2f, 0, -10);
        move.moveToLeft = new Vector3(-7.2f, 0, -10);
        move.duration = 1;
        SwipeDetector swipe = camera.AddComponent<SwipeDetector>();
        swipe.minSwipeDistX = 100;
        swipe.minSwipeDistY = 100;

        Transform main = SceneKit.Make("MainScreen").transform;
        // Children of the screens use local positions, so StatsBestScore at local (0, 5) under
        // StatsScreen ends up at world (7.2, 5).
        Transform stats = SceneKit.Make("StatsScreen", null, 7.2f).transform;
        Transform settings = SceneKit.Make("SettingsScreen", null, -7.2f).transform;

        // Main screen: title, scores, the two pieces, background particles.
        GameObject logo = SceneKit.Text("Logo", main, "Dodge the balls", 0, 5).gameObject;
        logo.AddComponent<Animator>();
        logo.AddComponent<InversionAnimator>();
        MenuController menu = SceneKit.Make("MenuController").AddComponent<MenuController>();
        menu.menuBestScore = SceneKit.Text("MenuBestScore", main, "", 0, 3.5f);
        menu.menuLastScore = SceneKit.Text("MenuLastScore", main, "", 0, 2.5f);
        // Both pieces are kept in locals because MenuColorsController gets them further down.
        GameObject enemyMenu = Scenes.Piece("EnemyMenu", main, -1.5f, 0, false);
        GameObject playerMenu = Scenes.Piece("PlayerMenu", main, 1.5f, 0, true);
        GameObject background = SceneKit.Make("MenuBackground", main, 0, 0, "Background");
        ParticleSystem enemyBack = SceneKit.Particles("EnemyBackPS", background.transform);
        ParticleSystem playerBack = SceneKit.Particles("PlayerBackPS", background.transform);
        background.AddComponent<RandomColor>();
        GameObject version = SceneKit.Text("Version", main, "1.0", 0, -6).gameObject;
        version.AddComponent<VersionController>();
        SceneKit.Make("Tags").AddComponent<Tags>();

        // Stats screen: counters and the achievements list.
        menu.statsBestScore = SceneKit.Text("StatsBestScore", stats, "", 0, 5);
        menu.deaths = SceneKit.Text("Deaths", stats, "", 0, 4);
        menu.suicides = SceneKit.Text("Suicides", stats, "", 0, 3);
        menu.gametime = SceneKit.Text("GameTime", stats, "", 0, 2);
        menu.goodBonuses = SceneKit.Text("GoodBonuses", stats, "", 0, 1);
        menu.badBonuses = SceneKit.Text("BadBonuses", stats, "", 0, 0);
        // Rect gives the list a 600 by 400 rectangle centred on its object, which sits 3 units
        // below the stats screen's centre.
        ScrollableList list = Rect(SceneKit.Make("AchievementsList", stats, 0, -3), 600, 400).AddComponent<ScrollableList>();
        // The list item is made with no parent and then turned into a prefab, so it stays out of
        // the scene; ScrollableList builds its rows from itemPrefab, with an item count of 4 and
        // one column.
        GameObject item = Rect(SceneKit.Make("ListItem"), 600, 100);
        item.AddComponent<Image>();
        SceneKit.Text("ListItemLabel", item.transform, "Achievement");
        list.itemPrefab = SceneKit.Prefab(item);
        list.itemCount = 4;
        list.columnCount = 1;

        // Settings screen: colours, multiplier, inversion, language, vibration, volume sliders.
        MenuColorsController colors = SceneKit.Make("Settings").AddComponent<MenuColorsController>();
        colors.enemyMenu = enemyMenu;
        colors.playerMenu = playerMenu;
        colors.enemySettings = Scenes.Piece("EnemySettings", settings, -1.5f, 5, false);
        // The Color32 values of 0 to 255 are converted to Color channels of 0 to 1, so 255 becomes
        // 1 and 40 becomes about 0.157. There are four enemy colours and three player colours.
        colors.enemyColors = new Color[] { new Color32(255, 40, 75, 255), new Color32(255, 170, 0, 255), new Color32(170, 60, 255, 255), new Color32(0, 200, 120, 255) };
        colors.playerColors = new Color[] { new Color32(40, 131, 255, 255), new Color32(0, 220, 220, 255), new Color32(255, 100, 200, 255) };
        colors.multipliers = new List<int> { 1, 2, 4, 8, 16, 32 };
        colors.enemyBackPS = enemyBack;
        colors.playerBackPS = playerBack;
        colors.multiplierText = SceneKit.Text("MultiplierText", settings, "x1", 1.5f, 5);
        // MenuController and MenuColorsController share the same multiplier text object, so both
        // write to one label.
        menu.settingsMultiplierText = colors.multiplierText;
        menu.settingsInversionText = SceneKit.Text("InversionText", settings, "Invert", 0, 4);
        menu.settingsLanguageText = SceneKit.Text("LanguageText", settings, "", 0, 3);
        menu.settingsVibrationState = SceneKit.Text("VibrationState", settings, "", 0, 2.5f);
        // The two sliders sit at y 0.5 and -1.5 on the settings screen; each one gets its own
        // SoundSettingsController.
        Slider("MusicSlider", settings, SoundSettingsController.SoundSetting.Music, 0.5f);
        Slider("SoundSlider", settings, SoundSettingsController.SoundSetting.Sound, -1.5f);
        Language("English", settings, -1.5f);
        Language("Spanish", settings, 1.5f);

        // Purchase panel and sharing.
        IAPBase iap = SceneKit.Make("IAP").AddComponent<IAPBase>();
        iap.appPurchasingPacks = new[] { "credits_10" };
        iap.iAPControlAnimator = SceneKit.Make("IAPPanel").AddComponent<Animator>();
        iap.xBlock = SceneKit.Sprite("XBlock", iap.iAPControlAnimator.transform, 0, -1).gameObject;
        iap.restoreButton = SceneKit.Make("RestoreButton", iap.iAPControlAnimator.transform, 0, -2);
        // The purchase panel's score field points at the menu's best-score text object.
        iap.score = menu.menuBestScore.gameObject;
        SharingController sharing = SceneKit.Make("Sharing").AddComponent<SharingController>();
        sharing.isMenu = true;
        sharing.social = SceneKit.Make("Social", main, 0, -4);
    }

    /// <summary>A volume slider: the knob's local x runs from -6 (off) to 0 (full) along a line.</summary>
    static void Slider(string name, Transform settings, SoundSettingsController.SoundSetting setting, float y)
    {
        // At x = 3 on the settings screen the 6-unit track fits in the camera's 7.2-unit view.
        GameObject slider = SceneKit.Make(name, settings, 3, y);
        SoundSettingsController sound = slider.AddComponent<SoundSettingsController>();
        sound.setting = setting;
        // minX of -6 matches the far end of the slider's line, so the knob's range is the drawn
        // track from -6 to 0.
        sound.minX = -6;
        sound.enabledSprite = SceneKit.Placeholder<Sprite>("KnobOn");
        sound.disabledSprite = SceneKit.Placeholder<Sprite>("KnobOff");
        SpriteRenderer knob = SceneKit.Sprite(name + "Knob", slider.transform, 0, 0.68f);
        // The collider on the knob is what lets a touch pick the knob up; it has a radius of 0.4
        // at the knob's local scale.
        knob.gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
        LineRenderer line = SceneKit.Make(name + "Line", slider.transform).AddComponent<LineRenderer>();
        // The track runs from the slider's origin back to x -6 at a height of 0.135, just under
        // the knob's height of 0.68.
        line.SetPosition(0, new Vector3(0, 0.135f, 0));
        line.SetPosition(1, new Vector3(-6, 0.135f, 0));
    }

    static void Language(string name, Transform settings, float x)
    {
        // The object's name doubles as the language value passed to SetLanguage, so "English" and
        // "Spanish" must be names that SetLanguage accepts.
        SceneKit.Make(name, settings, x, -4).AddComponent<SetLanguage>()._Language = name;
    }

    static GameObject Rect(GameObject go, float width, float height)
    {
        RectTransform rect = go.AddComponent<RectTransform>();
        // The offsets are symmetric around the centre: a width of 600 gives -300 to 300, and a
        // height of 400 gives -200 to 200.
        rect.offsetMin = new Vector2(-width / 2, -height / 2);
        rect.offsetMax = new Vector2(width / 2, height / 2);
        return go;
    }
}
