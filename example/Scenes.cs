// The scene loader's part of the engine stand-in: what the game's scene and prefab files hold,
// built in code with the Host calls (inspector fields, wired listeners, clip events, state
// behaviours). Sprites are blank placeholders with names.
using System.Collections.Generic;
using FearfulSymmetry;
using FearfulSymmetry.Obstacles;
using FearfulSymmetry.UI;
using Platforms;
using Rewired.Integration.UnityUI;
using TileMap;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code. Register makes the shared data asset and prefabs once, then gives
/// Host one builder per scene name; each builder makes a camera and the scene's objects, and the
/// level builders reuse the static assets below.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The tile size feeds three places: the game data's m_iTileSize (48), the tile map's half size
    /// (48 / 2.0 = 24.0) and the plant's projectile speed (48.0f).
    /// </summary>
    private const int kTileSize = 48;
    /// <summary>
    /// Every scene camera gets this tag and the overlay is given the same string as
    /// m_sRenderCameraTag, so the two must stay equal.
    /// </summary>
    private const string kCameraTag = "MainCamera";

    /// <summary>
    /// These statics are set once by BuildAssets inside Register; every scene build reads the same
    /// instances, so all loads share one data asset and one set of prefabs.
    /// </summary>
    private static FearfulSymmetryGameDataScript ms_soGameData;
    private static SceneDataScript ms_sdLevel1, ms_sdLevel2, ms_sdBonus;
    private static GameObject ms_goLocalizationPrefab, ms_goOverlayPrefab, ms_goInputPrefab, ms_goProjectilePrefab;

    /// <summary>
    /// The build list, in the order of the build settings.
    /// </summary>
    public static void Register()
    {
        // Assets are made before any builder is added, so whenever Host runs a builder the static
        // fields are already filled.
        BuildAssets();
        Host.AddScene("Boot", BuildBoot);
        Host.AddScene("Logos", BuildLogos);
        Host.AddScene("MainMenu", BuildMainMenu);
        // Level1 has neither flag and gets the token, Level2 gets the obstacles, and BonusLevel,
        // with bBonus set, gets only the column and its doors.
        Host.AddScene("Level1", () => BuildLevel(false));
        Host.AddScene("Level2", () => BuildLevel(true));
        Host.AddScene("BonusLevel", () => BuildLevel(false, bBonus: true));
    }

    #region Helpers

    /// <summary>
    /// With a parent, SetParent(parent, false) keeps the new object's local values rather than its
    /// world ones; without one the object stays at the root.
    /// </summary>
    private static GameObject Create(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    private static Sprite NewSprite(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// Adds T and then writes each (field, value) pair in the order given through Host.Set, which
    /// is how these builders fill inspector fields.
    /// </summary>
    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        foreach (var (field, value) in fields)
            Host.Set(component, field, value);
        return component;
    }

    /// <summary>
    /// Pairs a Text with a LocalizedText aimed at it and sets the key after the add; the Text is
    /// returned, so callers needing the LocalizedText fetch it with GetComponent.
    /// </summary>
    private static Text AddText(GameObject go, string key)
    {
        Text text = go.AddComponent<Text>();
        Add<LocalizedText>(go, ("m_textComponent", text)).key = key;
        return text;
    }

    /// <summary>
    /// An Image with the named sprite, then a Button; onClick gets a persistent listener only when
    /// target is given, so a null target leaves a button whose behaviour comes from other
    /// components, if any.
    /// </summary>
    private static Button AddButton(GameObject go, string sprite, Object target, string method, object argument = null)
    {
        Image image = go.AddComponent<Image>();
        image.sprite = NewSprite(sprite);
        Button button = go.AddComponent<Button>();
        if (target != null)
            Host.AddPersistentListener(button.onClick, target, method, argument);
        return button;
    }

    /// <summary>
    /// An inactive panel hides itself and all its children until something calls SetActive(true) on
    /// it.
    /// </summary>
    private static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject go = Create(name, parent);
        go.SetActive(active);
        return go;
    }

    private static void Camera()
    {
        GameObject go = Create("Camera");
        go.tag = kCameraTag;
        go.AddComponent<Camera>();
    }

    #endregion

    #region Assets

    /// <summary>
    /// The scene name serves as both the asset's name and m_sAssetSceneName, matching the names
    /// Register gives Host.
    /// </summary>
    private static SceneDataScript SceneData(ELevels eLevel, string sNameKey, string sScene, ECharacters[] eaCollectibles)
    {
        SceneDataScript sd = ScriptableObject.CreateInstance<SceneDataScript>();
        sd.name = sScene;
        Host.Set(sd, "m_eLevelID", eLevel);
        Host.Set(sd, "m_sDisplayLevelName", sNameKey);
        Host.Set(sd, "m_sAssetSceneName", sScene);
        Host.Set(sd, "m_eCharachtersCollectibles", eaCollectibles);
        return sd;
    }

    private static void BuildAssets()
    {
        ECharacters[] eaAll = new ECharacters[] { ECharacters.CHAR_HERO, ECharacters.CHAR_NULAN, ECharacters.CHAR_HAIM };
        ms_sdLevel1 = SceneData(ELevels.LVL_FIRSTSTEPS, "LVL_FirstSteps", "Level1", eaAll);
        // Level2 gets an empty collectibles array; the other two list all three characters.
        ms_sdLevel2 = SceneData(ELevels.LVL_TRIALOFFIRE, "LVL_TrialOfFire", "Level2", new ECharacters[0]);
        ms_sdBonus = SceneData(ELevels.LVL_BONUS_BUBBLEHELL, "LVL_BubbleHell", "BonusLevel", eaAll);
        // Only Level1 names a next scene, Level2.
        Host.Set(ms_sdLevel1, "m_soNextScene", new SceneDataScript[] { ms_sdLevel2 });

        ms_soGameData = ScriptableObject.CreateInstance<FearfulSymmetryGameDataScript>();
        Host.Set(ms_soGameData, "m_solGameplayScenes", new List<SceneDataScript> { ms_sdLevel1, ms_sdLevel2, ms_sdBonus });
        // The bonus level needs one collectible, and Level1 is the only scene that places a token.
        Host.Set(ms_soGameData, "m_lLevelsCollectibleDependant", new List<PairLevelIDCollectiblesToUnlock> {
            new PairLevelIDCollectiblesToUnlock { m_eLevelID = ELevels.LVL_BONUS_BUBBLEHELL, m_iNumberOfCollectiblesRequired = 1 } });
        // Slider value to decibels: 0 gives -80, 0.5 gives -10 and 1 gives 0, with the curve
        // between.
        Host.Set(ms_soGameData, "m_mapSliderValueToVolumeDB", new AnimationCurve(new Keyframe(0, -80), new Keyframe(0.5f, -10), new Keyframe(1, 0)));
        Host.Set(ms_soGameData, "m_lExposedMixerParameters", new List<PairVolumeGroupMixerParameter> {
            new PairVolumeGroupMixerParameter { m_eVolumeGroup = SaveSystem.VolumeSettingsInfo.EVolumeGroups.VOL_MASTER, m_strMixerExposedParameter = "MasterVolume" },
            new PairVolumeGroupMixerParameter { m_eVolumeGroup = SaveSystem.VolumeSettingsInfo.EVolumeGroups.VOL_SFX, m_strMixerExposedParameter = "SfxVolume" },
            new PairVolumeGroupMixerParameter { m_eVolumeGroup = SaveSystem.VolumeSettingsInfo.EVolumeGroups.VOL_MUSIC, m_strMixerExposedParameter = "MusicVolume" } });
        Host.Set(ms_soGameData, "m_mixerAudio", new AudioMixer { name = "GameMixer" });
        Host.Set(ms_soGameData, "m_iTileSize", kTileSize);

        // The prefabs come after the data; the projectile prefab must exist before a level build
        // hands it to the pool as prototype.
        BuildLocalizationPrefab();
        BuildOverlayPrefab();
        BuildInputPrefab();
        BuildProjectilePrefab();
    }

    private static void BuildLocalizationPrefab()
    {
        ms_goLocalizationPrefab = Host.Prefab("LocalizationManager");
        Font font = new Font { name = "DefaultFont" };
        // English is the only valid language, and its file uses the same font as the default.
        Add<LocalizationManager>(ms_goLocalizationPrefab,
            ("m_fontDefault", font),
            ("m_aValidLanguages", new LanguageFilePair[] { new LanguageFilePair { language = SystemLanguage.English, languageFileName = "Language_eng.txt", m_fontAssociated = font } }));
    }

    /// <summary>
    /// The overlay's panels, hidden in the prefab, each shown by its event and closed by the
    /// overlay itself. The pause panel picks its input hint at each opening.
    /// </summary>
    private static void BuildOverlayPrefab()
    {
        ms_goOverlayPrefab = Host.Prefab("SharedOverlay");
        Canvas canvas = ms_goOverlayPrefab.AddComponent<Canvas>();
        // The overlay gets its own Canvas plus the camera tag and the layer name UI.
        SharedOverlay overlay = Add<SharedOverlay>(ms_goOverlayPrefab, ("m_canvasComponent", canvas), ("m_sRenderCameraTag", kCameraTag), ("m_sRenderLayer", "UI"));
        Transform root = ms_goOverlayPrefab.transform;

        GameObject goPause = Panel("PausePanel", root, false);
        AddText(Create("PauseTitle", goPause.transform), "UI_Paused");
        AddButton(Create("ResumeButton", goPause.transform), "btn_resume", overlay, "Callback_Resume");
        AddButton(Create("PauseToMapButton", goPause.transform), "btn_map", overlay, "Callback_ToMap");
        AddButton(Create("PauseToMenuButton", goPause.transform), "btn_menu", overlay, "Callback_ToMenu");
        GameObject goPadHint = Create("PadHint", goPause.transform);
        goPadHint.AddComponent<Text>().text = "(A) Select";
        GameObject goKeyHint = Create("KeyboardHint", goPause.transform);
        goKeyHint.AddComponent<Text>().text = "[Enter] Select";
        // Two ShowWithInputDevice components on the pause panel, one per device, each holding only
        // its own hint object.
        Add<ShowWithInputDevice>(goPause, ("m_eInputDeviceRequired", EInputDevice.D_PAD), ("m_goaTargets", new GameObject[] { goPadHint }));
        Add<ShowWithInputDevice>(goPause, ("m_eInputDeviceRequired", EInputDevice.D_KEYBOARD), ("m_goaTargets", new GameObject[] { goKeyHint }));

        GameObject goCompleted = Panel("CompletedPanel", root, false);
        AddText(Create("CompletedTitle", goCompleted.transform), "UI_LevelCompleted");
        GameObject goContinue = Create("ContinueButton", goCompleted.transform);
        AddButton(goContinue, "btn_continue", overlay, "Callback_Continue");
        Text textContinue = AddText(goContinue, "UI_BackToMap");
        // The Continue text starts on UI_BackToMap; BackToMapLocalizationIdChange holds
        // UI_BackToBonusMap as the key to override it with.
        Add<BackToMapLocalizationIdChange>(goContinue, ("m_textComponent", textContinue), ("m_strOverrideKey", "UI_BackToBonusMap"));

        GameObject goFailed = Panel("FailedPanel", root, false);
        AddText(Create("FailedTitle", goFailed.transform), "UI_LevelFailed");
        AddButton(Create("RetryButton", goFailed.transform), "btn_retry", overlay, "Callback_Retry");
        AddButton(Create("FailedToMapButton", goFailed.transform), "btn_map", overlay, "Callback_ToMap");

        GameObject goController = Panel("ControllerPanel", root, false);
        AddText(Create("ControllerMessage", goController.transform), "UI_ControllerDisconnected");

        GameObject goPopUp = Panel("PopUpPanel", root, false);
        // The pop-up and top messages start with empty keys; their text comes from the event
        // wiring below.
        Text textPopUp = AddText(Create("PopUpMessage", goPopUp.transform), string.Empty);

        GameObject goTop = Panel("TopMessage", root, false);
        Text textTop = AddText(goTop, string.Empty);

        // Looks up the overlay's event field by name and adds a persistent listener; the argument
        // is used when the event's own arguments don't fit the method.
        void Wire(string sEvent, Object target, string method, object argument = null) { Host.AddPersistentListener(Host.Get<UnityEventBase>(overlay, sEvent), target, method, argument); }
        // All six panels are handed to the overlay as m_goaChildren, in this order.
        Host.Set(overlay, "m_goaChildren", new GameObject[] { goPause, goCompleted, goFailed, goController, goPopUp, goTop });
        // Each show event turns its panel on; the true reaches SetActive as the inspector
        // argument.
        Wire("OnPauseEvent", goPause, "SetActive", true);
        Wire("OnLevelCompletedEvent", goCompleted, "SetActive", true);
        Wire("OnLevelFailedEvent", goFailed, "SetActive", true);
        Wire("OnControllerDisconnectedEvent", goController, "SetActive", true);
        // Reconnection is the only event here that hides a panel, the same controller panel the
        // disconnect showed.
        Wire("OnControllerReconnectedEvent", goController, "SetActive", false);
        // Both pop-up listeners hang on one event, panel first and text second, and run in that
        // order.
        Wire("OnPopUpMessageEvent", goPopUp, "SetActive", true);
        Wire("OnPopUpMessageEvent", textPopUp.GetComponent<LocalizedText>(), "SetLocalizedText");
        // Top messages use the same pattern on goTop, whose own LocalizedText receives the text.
        Wire("OnTopLevelMeassageEvent", goTop, "SetActive", true);
        Wire("OnTopLevelMeassageEvent", textTop.GetComponent<LocalizedText>(), "SetLocalizedText");
    }

    private static void BuildInputPrefab()
    {
        ms_goInputPrefab = Host.Prefab("Input");
        ms_goInputPrefab.AddComponent<EventSystem>();
        ms_goInputPrefab.AddComponent<RewiredStandaloneInputModule>();
        ms_goInputPrefab.AddComponent<MenuInputDelayer>();
        ms_goInputPrefab.AddComponent<HideShowCursor>();
        ms_goInputPrefab.AddComponent<DoNotDestroyOnLoad>();
        GameObject goSafeArea = Create("SafeArea", ms_goInputPrefab.transform);
        goSafeArea.AddComponent<SafeArea.SafeAreaMain>().m_Platform = SafeArea.Platforms.Native1080p;
        Create("SafeAreaView", goSafeArea.transform).AddComponent<SafeArea.SafeAreaGame>();
    }

    private static void BuildProjectilePrefab()
    {
        ms_goProjectilePrefab = Host.Prefab("Projectile");
        SpriteRenderer sprite = ms_goProjectilePrefab.AddComponent<SpriteRenderer>();
        sprite.sprite = NewSprite("projectile");
        ms_goProjectilePrefab.AddComponent<FFProjectile>();
        // A trigger circle of radius 8, and LayerOrderUpdater given the same sprite renderer.
        CircleCollider2D collider = ms_goProjectilePrefab.AddComponent<CircleCollider2D>();
        collider.radius = 8;
        collider.isTrigger = true;
        Add<LayerOrderUpdater>(ms_goProjectilePrefab, ("m_sprRendComp", sprite));
    }

    #endregion

    #region Boot, logos and menus

    private static void BuildBoot()
    {
        Camera();
        // Boot holds only a camera and the GameManager, which gets the data asset and the three
        // prefabs to instantiate at launch; the projectile prefab is not among them and is used
        // only as a pool prototype in Level2.
        Add<GameManager>(Create("GameManager"), ("m_soGameData", ms_soGameData),
            ("m_goaPrefabsToInstantiateOnLaunch", new GameObject[] { ms_goLocalizationPrefab, ms_goOverlayPrefab, ms_goInputPrefab }));
    }

    private static void BuildLogos()
    {
        Camera();
        GameObject goLogo = Create("LogoText");
        Text text = AddText(goLogo, "UI_Logos");
        // The logo text is typed at 20 characters a second; each OnTextUpdated plays UI_Typewriter
        // through PlaySfx.
        TextProgressiveDialogue dialogue = Add<TextProgressiveDialogue>(goLogo, ("m_textComponent", text), ("m_fCharPerSecond", 20.0f));
        AudioPlayer audio = goLogo.AddComponent<AudioPlayer>();
        Host.AddPersistentListener(dialogue.OnTextUpdated, audio, "PlaySfx", "UI_Typewriter");
        goLogo.AddComponent<LogosTimeline>();
    }

    /// <summary>
    /// Title screen, main menu, the main map and the bonus map; the navigator shows one of them.
    /// </summary>
    private static void BuildMainMenu()
    {
        Camera();
        // The navigator is made first so the buttons below can target it; its four panel fields
        // are set at the end.
        UIMenuNaviagtor navigator = Create("MenuNavigator").AddComponent<UIMenuNaviagtor>();

        GameObject goTitle = Panel("TitleScreen", null, false);
        AddText(Create("Title", goTitle.transform), "UI_Title");
        GameObject goStart = Create("StartButton", goTitle.transform);
        AddButton(goStart, "btn_start", navigator, "OpenMainMenu");
        AddText(goStart, "UI_PressStart");

        GameObject goMenu = Panel("MainMenu", null, false);
        GameObject goPlay = Create("PlayButton", goMenu.transform);
        Button btnPlay = AddButton(goPlay, "btn_play", navigator, "OpenMainMap");
        // Play has two listeners, the navigator's OpenMainMap first and then the click sound, run
        // in the order added.
        Host.AddPersistentListener(btnPlay.onClick, goPlay.AddComponent<AudioPlayer>(), "PlaySfx", "UI_Click");
        AddText(goPlay, "UI_Play");
        GameObject goBonusMenu = Create("BonusMapButton", goMenu.transform);
        AddButton(goBonusMenu, "btn_bonus", navigator, "OpenBonusMap");
        AddText(goBonusMenu, "UI_BonusMap");
        GameObject goQuit = Create("QuitButton", goMenu.transform);
        // Quit has no click listener here; DisableOnPlatform on it is set to P_PC.
        AddButton(goQuit, "btn_quit", null, null);
        AddText(goQuit, "UI_Quit");
        Add<DisableOnPlatform>(goQuit, ("m_eOnPlatform", EPlatforms.P_PC));
        GameObject goGamer = Create("GamerPic", goMenu.transform);
        RawImage picture = goGamer.AddComponent<RawImage>();
        Text textGamer = Create("GamerName", goGamer.transform).AddComponent<Text>();
        Add<UIGamerPic>(goGamer, ("userImage", picture), ("userName", textGamer));

        GameObject goMap = Panel("MainMap", null, false);
        // Both level buttons come from LevelButton and are then linked for left and right
        // navigation.
        UIButtonLevel btnLevel1 = LevelButton<UIButtonLevel>("LevelButton1", goMap.transform, ELevels.LVL_FIRSTSTEPS);
        UIButtonLevel btnLevel2 = LevelButton<UIButtonLevel>("LevelButton2", goMap.transform, ELevels.LVL_TRIALOFFIRE);
        Link(btnLevel1, btnLevel2);
        GameObject goCounter = Create("CollectiblesCounter", goMap.transform);
        Add<CollectiblesCounter>(goCounter, ("m_textCollectiblesNumber", goCounter.AddComponent<Text>()));
        GameObject goHint = Create("MapHint", goMap.transform);
        Text textHint = AddText(goHint, "UI_Hint_FirstLevel");
        // The hint starts on UI_Hint_FirstLevel; the component is given LVL_FIRSTSTEPS and the key
        // UI_Hint_FirstLevelDone.
        Add<LocalizationIdChangeOnLevelCompleted>(goHint, ("m_textComponent", textHint), ("m_eLevelToBeCompleted", ELevels.LVL_FIRSTSTEPS), ("m_strKey", "UI_Hint_FirstLevelDone"));
        GameObject goToBonus = Create("MapToBonusButton", goMap.transform);
        AddButton(goToBonus, "btn_bonus", navigator, "OpenBonusMap");
        GameObject goToMenu = Create("MapToMenuButton", goMap.transform);
        AddButton(goToMenu, "btn_back", navigator, "OpenMainMenu");
        // The main map's character buttons get no prefix (HeroButton) and the bonus map's get
        // Bonus (BonusHeroButton), so click and select, which find objects by name, can tell the
        // two sets apart.
        CharacterButtons(goMap, "", btnLevel1, btnLevel2);

        GameObject goBonusMap = Panel("BonusMap", null, false);
        UIButtonBonusLevel btnBonus = LevelButton<UIButtonBonusLevel>("BonusLevelButton", goBonusMap.transform, ELevels.LVL_BONUS_BUBBLEHELL);
        Host.Set(btnBonus, "m_straConditionsTextIds", new string[] { "UI_BonusCond_Collectible" });
        GameObject goBonusToMap = Create("BonusToMapButton", goBonusMap.transform);
        AddButton(goBonusToMap, "btn_map", navigator, "OpenMainMap");
        CharacterButtons(goBonusMap, "Bonus", btnBonus);

        Host.Set(navigator, "m_goTitleScreen", goTitle);
        Host.Set(navigator, "m_goMainMenu", goMenu);
        Host.Set(navigator, "m_goMainMap", goMap);
        Host.Set(navigator, "m_goBonusMap", goBonusMap);
    }

    /// <summary>
    /// A level button's sprites: lvl_normal normally, lvl_highlighted when highlighted and
    /// lvl_locked when disabled. The name container starts inactive, and m_textLevelName gets the
    /// LocalizedText, not the Text.
    /// </summary>
    private static T LevelButton<T>(string name, Transform parent, ELevels eLevel) where T : UIButtonLevel, new()
    {
        GameObject go = Create(name, parent);
        Button button = AddButton(go, "lvl_normal", null, null);
        button.spriteState = new SpriteState { highlightedSprite = NewSprite("lvl_highlighted"), disabledSprite = NewSprite("lvl_locked") };
        GameObject goToken = Create("Token", go.transform);
        Image imageToken = goToken.AddComponent<Image>();
        GameObject goName = Create("LevelName", go.transform);
        goName.SetActive(false);
        Text textName = AddText(goName, string.Empty);
        return Add<T>(go, ("m_eAssociatedLevel", eLevel), ("m_buttonReference", button), ("m_imageCollectible", imageToken),
            ("m_goContainerLevelName", goName), ("m_textLevelName", textName.GetComponent<LocalizedText>()));
    }

    /// <summary>
    /// Explicit navigation follows only the links set here: left leads right, right leads left, and
    /// up and down lead nowhere.
    /// </summary>
    private static void Link(UIButtonLevel btnLeft, UIButtonLevel btnRight)
    {
        Button left = btnLeft.GetComponent<Button>(), right = btnRight.GetComponent<Button>();
        left.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnRight = right };
        right.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = left };
    }

    /// <summary>
    /// A button per playable character, the swapper of the map's level buttons, the next/previous
    /// input and the level buttons' highlight set to the selected character's head.
    /// </summary>
    private static void CharacterButtons(GameObject goMap, string sPrefix, params UIButtonLevel[] aLevelButtons)
    {
        // One swapper per map, given that map's level buttons and a token sprite for each
        // character.
        ButtonsCollectibleSwapper swapper = Add<ButtonsCollectibleSwapper>(goMap, ("m_aButtonsLevel", aLevelButtons),
            ("m_lCharactersSpriteCollectibles", new List<PairCharacterSpriteCollectible> {
                new PairCharacterSpriteCollectible { m_eCharacterType = ECharacters.CHAR_HERO, m_spriteCollectible = NewSprite("token_hero") },
                new PairCharacterSpriteCollectible { m_eCharacterType = ECharacters.CHAR_NULAN, m_spriteCollectible = NewSprite("token_nulan") },
                new PairCharacterSpriteCollectible { m_eCharacterType = ECharacters.CHAR_HAIM, m_spriteCollectible = NewSprite("token_haim") } }));
        ChangeHighlightSpriteToCharHead heads = Add<ChangeHighlightSpriteToCharHead>(goMap,
            ("m_imgHeroHead", NewSprite("head_hero")), ("m_imgNulanHead", NewSprite("head_nulan")), ("m_ImgHaimHead", NewSprite("head_haim")));

        List<UIButtonCharacter> lButtons = new List<UIButtonCharacter>();
        // Names come from the character name: for Haim the object is prefix + HaimButton, its
        // sprite char_haim and its selected sprite char_haim_selected.
        foreach (var (eChar, sName) in new[] { (ECharacters.CHAR_HERO, "Hero"), (ECharacters.CHAR_NULAN, "Nulan"), (ECharacters.CHAR_HAIM, "Haim") })
        {
            GameObject go = Create(sPrefix + sName + "Button", goMap.transform);
            Button button = AddButton(go, "char_" + sName.ToLower(), null, null);
            button.spriteState = new SpriteState { highlightedSprite = NewSprite("char_" + sName.ToLower() + "_selected") };
            UIButtonCharacter btnChar = Add<UIButtonCharacter>(go, ("m_eAssociatedCharacter", eChar), ("m_buttonsCollectibleSwapper", swapper));
            // Every character button's selection event calls SetButtonSelectionSpriteToCharHead,
            // with the map object as inspector argument.
            Host.AddPersistentListener(Host.Get<UnityEventBase>(btnChar, "m_eventOnCharacterSelected"), heads, "SetButtonSelectionSpriteToCharHead", goMap);
            lButtons.Add(btnChar);
        }
        // The swap input gets the buttons in the loop's order: Hero, Nulan, Haim.
        Add<CharacterSwapInput>(goMap, ("m_refaCharactersButtons", lButtons.ToArray()));
    }

    #endregion

    #region Levels

    /// <summary>
    /// Parents the tile to the map, records its coordinates, moves it to the grid's world position
    /// and adds it to the list at that cell; any Tile goes through here, including the token, which
    /// is built outside TileAt.
    /// </summary>
    private static void Place(FFTileMap tileMap, Tile tile, int x, int y)
    {
        tile.transform.SetParent(tileMap.transform, false);
        tile.Coord = new Str2DCoordIndexed(x, y);
        tile.transform.position = tileMap.GridCoordsToWorldPosition(x, y);
        tileMap.GetGroupTilesAt(x, y).list.Add(tile);
    }

    private static T TileAt<T>(FFTileMap tileMap, string name, int x, int y) where T : Tile, new()
    {
        T tile = Create(name).AddComponent<T>();
        Place(tileMap, tile, x, y);
        return tile;
    }

    /// <summary>
    /// Each tuple is one clip event: the trigger it belongs to, its time in seconds and the
    /// function it calls.
    /// </summary>
    private static Animator AddAnimator(GameObject go, params (string trigger, float seconds, string function)[] clipEvents)
    {
        Animator animator = go.AddComponent<Animator>();
        foreach (var (trigger, seconds, function) in clipEvents)
            Host.AddAnimationEvent(animator, trigger, seconds, function);
        return animator;
    }

    private static T Character<T>(string name, ECharacters eChar, params (string trigger, float seconds, string function)[] abilityEvents) where T : CharacterActionController, new()
    {
        GameObject go = Create(name);
        // Every character gets the move event at 0.25 s and the death event at 0.5 s; its own
        // ability events are appended after these.
        List<(string, float, string)> lEvents = new List<(string, float, string)> { ("TriggerMove", 0.25f, "PostAnimationMoveAction"), ("TriggerDeath", 0.5f, "PostAnimationDeathAction") };
        lEvents.AddRange(abilityEvents);
        Animator animator = AddAnimator(go, lEvents.ToArray());
        // All three start idle, each with a random wink behaviour at chance 25.0 on the animator.
        animator.SetBool("isIdle", true);
        EyeRandomWink wink = ScriptableObject.CreateInstance<EyeRandomWink>();
        Host.Set(wink, "m_fChancheToWink", 25.0f);
        Host.AddStateBehaviour(animator, wink);
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        sprite.sprite = NewSprite(name.ToLower());
        go.AddComponent<CircleCollider2D>().radius = 8;
        // Every character starts at (0,-3), the start door's cell.
        return Add<T>(go, ("m_animatorComp", animator), ("m_eCharID", eChar), ("m_strCoords", new Str2DCoordIndexed(0, -3)), ("m_sprRendComp", sprite));
    }

    /// <summary>
    /// A column from the start door (0,-3) up to the end (0,2). The first level has a token off
    /// the path at (1,0); the second the spouting plant watching (0,0), the ghost at (0,1), a
    /// proximity tile at (-1,-1) and a destroyable one.
    /// </summary>
    private static void BuildLevel(bool bObstacles, bool bBonus = false)
    {
        Camera();
        GameObject goInput = Create("CharacterInput");
        InputCharacterEventForwarder forwarder = goInput.AddComponent<InputCharacterEventForwarder>();

        CharacterActionController hero = Character<CharacterActionController>("Hero", ECharacters.CHAR_HERO);
        CharacterActionController_Nulan nulan = Character<CharacterActionController_Nulan>("Nulan", ECharacters.CHAR_NULAN, ("TriggerAbility", 0.5f, "PostAnimationAbilityAction"));
        GameObject goOrb = Create("FlameOrb", nulan.transform);
        goOrb.AddComponent<SpriteRenderer>().sprite = NewSprite("flame_orb");
        // Nulan's flame orb is a hidden child whose reference goes into m_goFlameOrb.
        goOrb.SetActive(false);
        Host.Set(nulan, "m_goFlameOrb", goOrb);
        // Haim has two events on the same ability trigger: TriggerPositionChange at 0.25 s and
        // PostAnimationAbilityAction at 0.5 s.
        CharacterActionController_Haim haim = Character<CharacterActionController_Haim>("Haim", ECharacters.CHAR_HAIM,
            ("TriggerAbility", 0.25f, "TriggerPositionChange"), ("TriggerAbility", 0.5f, "PostAnimationAbilityAction"));
        CharacterActionController[] aCharacters = new CharacterActionController[] { hero, nulan, haim };

        // Each of the five input events is wired to all three characters, fifteen listeners,
        // called in the order hero, Nulan, Haim.
        foreach (var (sEvent, sMethod) in new[] { ("OnInputUpRecived", "MoveUp"), ("OnInputDownRecived", "MoveDown"), ("OnInputRightRecived", "MoveRight"),
            ("OnInputLeftRecived", "MoveLeft"), ("OnInputSpecialRecived", "UseAbility") })
            foreach (CharacterActionController character in aCharacters)
                Host.AddPersistentListener(Host.Get<UnityEventBase>(forwarder, sEvent), character, sMethod);

        GameObject goGrid = Create("Grid");
        // All three characters are handed to the map to track.
        FFTileMap tileMap = Add<FFTileMap>(goGrid, ("m_fHalfSizeOfOneTileUnit", kTileSize / 2.0f), ("tileGrid", new GroupTileGrid(4, 8)), ("charsToTrack", aCharacters));
        // Six floor tiles, y = -3 to 2, named Floor_0_-3 to Floor_0_2; the doors are then added to
        // the first and last of these cells, so those lists hold two tiles each.
        for (int y = -3; y <= 2; y++)
            TileAt<TileStepEvents>(tileMap, "Floor_0_" + y, 0, y);
        // The start door is given DIR_UP and the end door DIR_DOWN as triggering directions.
        Host.Set(TileAt<TileCheckpoint_Start>(tileMap, "StartDoor", 0, -3), "m_eTriggeringTileDirection", EDirection.DIR_UP);
        Host.Set(TileAt<TileCheckpoint_End>(tileMap, "EndDoor", 0, 2), "m_eTriggeringTileDirection", EDirection.DIR_DOWN);

        if (!bObstacles && !bBonus)
        {
            // A floor tile at (1,0) and the token on the same cell, shown with the hero.
            TileAt<TileStepEvents>(tileMap, "Floor_1_0", 1, 0);
            TileCharacterCollectible token = Create("Token").AddComponent<TileCharacterCollectible>();
            SpriteRenderer sprite = token.gameObject.AddComponent<SpriteRenderer>();
            sprite.sprite = NewSprite("token");
            CircleCollider2D collider = token.gameObject.AddComponent<CircleCollider2D>();
            collider.radius = 8;
            collider.isTrigger = true;
            Host.Set(token, "m_animatorComp", token.gameObject.AddComponent<Animator>());
            Host.Set(token, "m_eShowWithCharacter", ECharacters.CHAR_HERO);
            Host.Set(token, "m_sprRendComp", sprite);
            Place(tileMap, token, 1, 0);
        }
        if (bObstacles)
        {
            TestOrangeSpoutingPlant plant = TileAt<TestOrangeSpoutingPlant>(tileMap, "SpoutingPlant", -2, 0);
            GameObject goPool = Create("ProjectilePool", plant.transform);
            // The plant's pool holds 2 copies of the projectile prefab; it shoots DIR_RIGHT at
            // speed 48.0 with sight range 2.
            FFProjectilePool pool = Add<FFProjectilePool>(goPool, ("m_iPoolSize", 2), ("m_oPrototype", ms_goProjectilePrefab));
            Host.Set(plant, "m_animatorComp", plant.gameObject.AddComponent<Animator>());
            Host.Set(plant, "m_iDistanceOfLineOfSight", 2);
            Host.Set(plant, "m_projectilePoolComp", pool);
            Host.Set(plant, "m_eShootingDirection", EDirection.DIR_RIGHT);
            Host.Set(plant, "m_fProjectileSpeed", (float)kTileSize);

            TestYellowGhost ghost = TileAt<TestYellowGhost>(tileMap, "YellowGhost", 0, 1);
            // The ghost starts inactive, and its animator carries an ActiveStatePrevail behaviour.
            Animator ghostAnimator = ghost.gameObject.AddComponent<Animator>();
            Host.AddStateBehaviour(ghostAnimator, ScriptableObject.CreateInstance<ActiveStatePrevail>());
            Host.Set(ghost, "m_animatorComp", ghostAnimator);
            Host.Set(ghost, "m_bStartsActive", false);

            TileAt<TestProximity>(tileMap, "Proximity", -1, -1);
            // The destroyable at (1,-2) gets an animator from a separate root object, not from its
            // own.
            Host.Set(TileAt<TestTileDestroyable>(tileMap, "Destroyable", 1, -2), "m_animatorComp", Create("DestroyableAnimator").AddComponent<Animator>());
        }
    }

    #endregion
}
