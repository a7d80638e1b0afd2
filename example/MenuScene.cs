/*
 * Builds the main menu in Menu, plus small helpers that it and the map scene share. Menu creates
 * the volume manager first and the tutorial right after it. Then come the volume sliders, the coin
 * count, the hangar with its buy and upgrade dialogs, and the map and tank selectors that feed an
 * asynchronous loader. After those come the settings controls and the exit, rating and sign-in
 * menus. SliderPref, TogglePref and DropdownPref each add a prefs component beside a control and
 * subscribe its ChangePrefs to every value change, so moving the control saves it under the key
 * given.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    /// <summary>The scene "Menu": hangar, shop, upgrades, settings and map choice.</summary>
    static void Menu()
    {
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        Add<MenuManager>("MenuManager");
        // Unlike the map scene, this keeps the manager, which the tutorial and both volume sliders
        // below need.
        VolumeManager volume = Volume();

        // The tutorial comes first: its Awake seeds what the sliders and sizes read in theirs.
        GameObject tutorialPanel = Make("TutorialPanel");
        TutorialManager tutorial = Add<TutorialManager>("Tutorial");
        tutorial.volumeManager = volume;
        tutorial.parent = tutorialPanel;
        // The three steps match the three info strings by index. The button in step 0 moves to
        // stage 1, the one in step 1 moves to stage 2, and the one in step 2 ends the tutorial.
        tutorial.objects = new[] { Menu("TutorialStep0", tutorialPanel.transform), Menu("TutorialStep1", tutorialPanel.transform), Menu("TutorialStep2", tutorialPanel.transform) };
        tutorial.infoText = Label("TutorialText", "", tutorialPanel.transform);
        tutorial.info = new[] { "Choose a tank in the hangar", "Upgrade it", "Pick a map and start" };
        MenuClick("TutorialNext1", tutorial.objects[0], () => tutorial.SetStage(1));
        MenuClick("TutorialNext2", tutorial.objects[1], () => tutorial.SetStage(2));
        MenuClick("TutorialEnd", tutorial.objects[2], tutorial.EndTutorial);

        // "MusicVolume" is the key Volume gives musicPrefs, so the slider saves the value the
        // manager reads. SetMusicVolume is a second listener that runs after the ChangePrefs
        // listener SliderPref added, because UnityEvent calls runtime listeners in the order they
        // were added. The sound slider below works the same way with "SoundVolume".
        Slider musicSlider = SliderPref("MusicSlider", "MusicVolume");
        musicSlider.onValueChanged.AddListener(volume.SetMusicVolume);
        Slider soundSlider = SliderPref("SoundSlider", "SoundVolume");
        soundSlider.onValueChanged.AddListener(volume.SetAudioVolume);

        CoinsPrefs coins = Add<CoinsPrefs>("Coins");
        coins.coinsText = Label("CoinsText", "");

        // Hangar and its dialogs
        TankBuyManager tankBuy = Add<TankBuyManager>("TankBuyDialog");
        // Each label is made inside the Menu call and stored on the dialog in the same expression,
        // so the dialog writes into the very Text objects the menu holds.
        MenuController tankBuyMenu = Menu("TankBuyMenu", null, tankBuy.nameText = Label("TankBuyName", ""), tankBuy.costText = Label("TankBuyCost", ""), tankBuy.infoText = Label("TankBuyInfo", ""));
        tankBuy.nameString = "Buy tank ";
        tankBuy.costString = "Cost: ";
        tankBuy.infoString = "Buy this tank?";
        tankBuy.notEnoughMoneyString = "Not enough coins";
        tankBuy.normalColor = Color.white;
        tankBuy.redColor = Color.red;
        // Buy runs before SwitchMenu closes the dialog; the fire and upgrade dialogs below are
        // wired the same way.
        tankBuy.buyButton = MenuClick("TankBuyButton", tankBuyMenu, tankBuy.Buy, tankBuyMenu.SwitchMenu);

        FireBuyManager fireBuy = Add<FireBuyManager>("FireBuyDialog");
        MenuController fireBuyMenu = Menu("FireBuyMenu", null, fireBuy.nameText = Label("FireBuyName", ""), fireBuy.costText = Label("FireBuyCost", ""), fireBuy.infoText = Label("FireBuyInfo", ""));
        fireBuy.nameString = "Flamethrower";
        fireBuy.costString = "Cost: ";
        fireBuy.infoString = "Buy the flamethrower?";
        fireBuy.notEnoughMoneyString = "Not enough coins";
        fireBuy.normalColor = Color.white;
        fireBuy.redColor = Color.red;
        fireBuy.buyButton = MenuClick("FireBuyButton", fireBuyMenu, fireBuy.Buy, fireBuyMenu.SwitchMenu);

        UpdateManager update = Add<UpdateManager>("UpdateDialog");
        MenuController updateMenu = Menu("UpdateMenu", null, update.nameText = Label("UpdateName", ""), update.amountText = Label("UpdateAmount", ""), update.costText = Label("UpdateCost", ""), update.infoText = Label("UpdateInfo", ""));
        update.amountString = "Level ";
        update.costString = "Cost: ";
        update.buyButton = MenuClick("UpdateBuyButton", updateMenu, update.DoUpdate, updateMenu.SwitchMenu);
        MenuClick("UpdateUp", updateMenu, update.Up);
        MenuClick("UpdateDown", updateMenu, update.Down);

        HangarManager hangar = Add<HangarManager>("Hangar");
        // All three dialogs share the one hangar.
        tankBuy.hangar = fireBuy.hangar = update.hangar = hangar;
        hangar.menuController = Menu("HangarMenu", null);
        hangar.coins = coins;
        // Seven offsets run from 0 to 1 in steps of 1/6, one more than the six costs each upgrade
        // entry lists below.
        hangar.fillOffset = new[] { 0f, 1 / 6f, 2 / 6f, 3 / 6f, 4 / 6f, 5 / 6f, 1f };
        hangar.updateGradient = Colors(Color.red, Color.green);
        string[] stats = { "Speed", "Damage", "Health" };
        for (int u = 0; u < stats.Length; u++)
        {
            // C# for loops share a single loop variable, so capturing u directly would make all
            // three buttons call update.Open(3) once the loop ends; index gives each lambda its
            // own copy.
            int index = u;
            // For u = 1 the entry uses "DamageLevel" and "TankDamage", the objects DamageMask,
            // DamageImage and DamageButton, and the info "Raises the tank's damage".
            hangar.updates.Add(new HangarManager.Updates
            {
                updatePrefs = stats[u] + "Level",
                playerPrefs = "Tank" + stats[u],
                mask = Add<Image>(stats[u] + "Mask"),
                image = Add<Image>(stats[u] + "Image"),
                updateButton = Click(stats[u] + "Button", null, updateMenu.SwitchMenu, () => update.Open(index)),
                updateCost = new[] { 500, 1000, 1500, 2000, 2500, 3000 },
                updateName = stats[u],
                updateInfo = "Raises the tank's " + stats[u].ToLower()
            });
        }
        Text tankName = Label("TankName", "T-34");
        Text tankInfo = Label("TankInfo", "Medium tank with a secondary gun");
        // Both tank entries point at the same two labels but carry their own name and info
        // strings; the T-34 entry takes its info from the label's starting text.
        hangar.tanks.Add(new HangarManager.Tanks { tankPrefs = "T-34", useSecondaryGuns = true, tankIcon = Add<Selectable>("T-34Icon"), name = tankName, tankName = "T-34", info = tankInfo, tankInfo = tankInfo.text, tankCost = 10000, costMultiple = 1 });
        hangar.tanks.Add(new HangarManager.Tanks { tankPrefs = "KV-2", useSecondaryGuns = false, tankIcon = Add<Selectable>("KV-2Icon"), name = tankName, tankName = "KV-2", info = tankInfo, tankInfo = "Heavy tank with a big gun", tankCost = 20000, costMultiple = 1.5f });
        hangar.tankBuyButton = Click("BuyTankButton", null, tankBuyMenu.SwitchMenu, tankBuy.Open);
        hangar.buyFireMenu = fireBuyMenu;
        hangar.fireBuyManager = fireBuy;
        hangar.fireButton = Click("FireButton", null, hangar.SetGunPrefs);
        hangar.fireButton.gameObject.AddComponent<Image>();
        hangar.gunButton = Click("GunButton", null, hangar.SetGunPrefs);
        hangar.gunButton.gameObject.AddComponent<Image>();
        hangar.selectedColor = Color.white;
        hangar.fadeColor = Color.grey;
        hangar.disabledColor = new Color(0.2f, 0.2f, 0.2f);
        hangar.colorSmooth = 5;
        Click("NextTank", null, hangar.NextTank);
        Click("PreviousTank", null, hangar.PreviousTank);

        // Map and tank choice, loading
        LoadSceneASync loader = Add<LoadSceneASync>("Loading");
        loader.controller = Menu("LoadingMenu", null);
        loader.loadingBar = Add<Slider>("LoadingBar", loader.controller.transform);
        loader.loadText = Label("LoadingText", "", loader.controller.transform);
        loader.loadString = "Loading";
        loader.loadEndString = "Loaded";
        Image fade = Add<Image>("Fade");
        // The fade starts as transparent black with its object inactive, so it neither shows nor
        // catches input until the loader uses it.
        fade.color = new Color(0, 0, 0, 0);
        loader.loadFade = fade.gameObject.AddComponent<UIFade>();
        fade.gameObject.SetActive(false);
        loader.loadTime = 0.5f;
        loader.activateSceneButton = MenuClick("ActivateButton", loader.controller, loader.ActivateScene).gameObject;
        // The activate button is hidden at the start, and its only action is the loader's
        // ActivateScene.
        loader.activateSceneButton.SetActive(false);
        loader.loadingIconAnim = Add<Animation>("LoadingIcon", loader.controller.transform);
        loader.loadingClip = Clip("LoadingSpin", 1);
        loader.loadingFadeClip = Clip("LoadingFadeOut", 0.5f);
        loader.loadedText = loader.loadText.gameObject.AddComponent<Animation>();
        loader.loadedTextStartClip = Clip("LoadedStart", 0.5f);
        loader.loadedTextLoopClip = Clip("LoadedLoop", 1);

        MapsManager maps = Add<MapsManager>("Maps");
        maps.loader = loader;
        maps.maps.Add(new MapsManager.Maps { mapName = "Desert", sceneName = "Desert" });
        maps.maps.Add(new MapsManager.Maps { mapName = "Winter", sceneName = "Winter", sceneEnable = false });
        // Each strip gets two items in the order of its lists. The map items follow maps, and the
        // tank items follow tankIcons and tanksPref, which list T-34 before KV-2 as the hangar
        // does.
        maps.mapSelector = Strip("MapSelector", "DesertItem", "WinterItem");
        maps.tanks = Strip("TankSelector", "T-34Item", "KV-2Item");
        maps.mapNameText = Label("MapName", "");
        maps.nameText = Label("TankChoice", "");
        maps.tankIcons = new[] { Add<Selectable>("T-34Choice"), Add<Selectable>("KV-2Choice") };
        maps.tanksPref = new[] { "T-34", "KV-2" };
        maps.startButton = Click("StartButton", null, maps.LoadScene);
        // Left passes true and right passes false to ChangeValue; SetScene is listed second so
        // that it sees the selector's new value.
        Click("MapLeft", null, () => maps.mapSelector.ChangeValue(true), maps.SetScene);
        Click("MapRight", null, () => maps.mapSelector.ChangeValue(false), maps.SetScene);
        Click("TankLeft", null, () => maps.tanks.ChangeValue(true), maps.SetScene);
        Click("TankRight", null, () => maps.tanks.ChangeValue(false), maps.SetScene);

        // Settings
        Text title = Label("Title", "Tanks");
        Dropdown lighting = Add<Dropdown>("LightingDropdown");
        lighting.options.AddRange(Options("Forward", "Deferred", "Vertex lit"));
        Text coinsLabel = Label("CoinsLabel", "");
        TextPrefs coinsLabelPrefs = coinsLabel.gameObject.AddComponent<TextPrefs>();
        // Translations are indexed by language, 0 for English and 1 for Russian, which is the
        // order of the language dropdown's options below.
        coinsLabelPrefs.translations = new[] { "Coins: ", "Монеты: " };
        coinsLabelPrefs.prefsName = "CoinsCount";
        coinsLabelPrefs.UIText = coinsLabel;
        LanguageManager language = Add<LanguageManager>("Language");
        language.texts.Add(new LanguageManager.Texts { text = title, translations = new[] { "Tanks", "Танки" } });
        LanguageManager.Dropdowns lightingTranslations = new LanguageManager.Dropdowns { dropdown = lighting };
        // There is one OptionTranslation per language, each listing the three options in the
        // dropdown's own order.
        lightingTranslations.options.Add(new LanguageManager.OptionTranslation { translations = new[] { "Forward", "Deferred", "Vertex lit" } });
        lightingTranslations.options.Add(new LanguageManager.OptionTranslation { translations = new[] { "Прямое", "Отложенное", "По вершинам" } });
        language.dropdowns.Add(lightingTranslations);
        language.textsPrefs = new[] { coinsLabelPrefs };
        Dropdown languageDropdown = Add<Dropdown>("LanguageDropdown");
        languageDropdown.options.AddRange(Options("English", "Русский"));
        LanguagePrefs languagePrefs = languageDropdown.gameObject.AddComponent<LanguagePrefs>();
        languagePrefs.manager = language;
        languagePrefs.languageDropdown = languageDropdown;
        languageDropdown.onValueChanged.AddListener(languagePrefs.ChangeLanguagePrefs);

        TogglePref("GrassToggle", "GrassEnable");
        TogglePref("FlareToggle", "FlareEnable");
        // The saved "LightingType" index follows the options Forward, Deferred and Vertex lit, the
        // same order as GraphicsManager's rendering paths in the map scene.
        DropdownPref(lighting, "LightingType");
        Dropdown antiAliasing = Add<Dropdown>("AntiAliasingDropdown");
        antiAliasing.options.AddRange(Options("Off", "2x", "4x", "8x"));
        DropdownPref(antiAliasing, "AntiAliasingType");

        VideosManager videos = Add<VideosManager>("Videos");
        videos.videoTextures = new[] { Add<RectTransform>("IntroTexture"), Add<RectTransform>("LoopTexture") };
        MenuVideoPlayer videoPlayer = videos.gameObject.AddComponent<MenuVideoPlayer>();
        videoPlayer.firstPlayer = Add<VideoPlayer>("IntroVideo");
        videoPlayer.firstPlayer.clip = new VideoClip { name = "Intro", length = 2 };
        videoPlayer.secondPlayer = Add<VideoPlayer>("LoopVideo");
        videoPlayer.secondPlayer.clip = new VideoClip { name = "Loop", length = 5 };
        videoPlayer.secondPlayer.isLooping = true;
        // TogglePref returns its TogglePrefs, whose toggle gets a second listener that applies the
        // video setting after the value is saved.
        TogglePref("VideoFlipToggle", "VideoFlipPrefs").toggle.onValueChanged.AddListener(on => videos.SetVideoPrefs());

        // This slider only saves "ControlsSizePrefs"; the controls it sizes are built in the map
        // scene.
        SliderPref("ControlsSizeSlider", "ControlsSizePrefs");
        SizePrefs buttonsSize = Add<RectTransform>("MenuButtons").gameObject.AddComponent<SizePrefs>();
        buttonsSize.sizePrefs = "ButtonsSizePrefs";
        buttonsSize.sizeTarget = (RectTransform)buttonsSize.transform;
        buttonsSize.sizeSlider = Add<Slider>("ButtonsSizeSlider");
        buttonsSize.sizeSlider.onValueChanged.AddListener(buttonsSize.SetSizePrefs);

        // Exit, rating, sign-in, labels
        MenuController exitPanel = Menu("ExitMenuPanel", null);
        ExitMenu exit = Add<ExitMenu>("ExitMenu");
        exit.exitMenu = exitPanel;
        MenuClick("ExitButton", exitPanel, exit.Exit);
        MenuClick("ExitCancel", exitPanel, exitPanel.SwitchMenu);

        OpenURL rate = Add<OpenURL>("RateButton");
        rate.url = "market://details?id=com.example.tanks";
        rate.gameObject.AddComponent<Button>().onClick.AddListener(rate.URL);

        GooglePlayActivate playGames = Add<GooglePlayActivate>("PlayGames");
        playGames.errorMenu = Menu("PlayGamesErrorMenu", null);
        Add<Toggle>("DontShowToggle", playGames.errorMenu.transform).onValueChanged.AddListener(playGames.ShowingPrefs);

        UIColorTarget startLabel = Label("StartLabel", "Start").gameObject.AddComponent<UIColorTarget>();
        startLabel.colorTarget = UIColorTarget.ColorTarget.Button;
        // This needs maps.startButton, so it must come after that button is created above.
        startLabel.button = maps.startButton;
    }

    /// <summary>
    /// Builds the VolumeManager that both scenes use, with its music source and the keys the menu's
    /// two volume sliders save under.
    /// </summary>
    static VolumeManager Volume()
    {
        VolumeManager volume = Add<VolumeManager>("VolumeManager");
        volume.music = Add<AudioSource>("Music");
        volume.musicPrefs = "MusicVolume";
        volume.volumePrefs = "SoundVolume";
        return volume;
    }

    static Slider SliderPref(string name, string prefsName)
    {
        // The prefs component sits beside the slider, so GetComponent finds the slider made on
        // this same line.
        SliderPrefs prefs = Add<Slider>(name).gameObject.AddComponent<SliderPrefs>();
        prefs.prefsName = prefsName;
        prefs.slider = prefs.GetComponent<Slider>();
        prefs.slider.onValueChanged.AddListener(value => prefs.ChangePrefs());
        return prefs.slider;
    }

    static TogglePrefs TogglePref(string name, string prefsName)
    {
        // Follows the same pattern as SliderPref, but returns the prefs component so that callers
        // can reach its toggle.
        TogglePrefs prefs = Add<Toggle>(name).gameObject.AddComponent<TogglePrefs>();
        prefs.prefsName = prefsName;
        prefs.toggle = prefs.GetComponent<Toggle>();
        prefs.toggle.onValueChanged.AddListener(on => prefs.ChangePrefs());
        return prefs;
    }

    static void DropdownPref(Dropdown dropdown, string prefsName)
    {
        // Takes an existing dropdown, so its options can be filled before the prefs component and
        // its listener are added.
        DropdownPrefs prefs = dropdown.gameObject.AddComponent<DropdownPrefs>();
        prefs.prefsName = prefsName;
        prefs.dropdown = dropdown;
        dropdown.onValueChanged.AddListener(value => prefs.ChangePrefs());
    }

    /// <summary>A selector sliding a strip of two items.</summary>
    static Selector Strip(string name, params string[] items)
    {
        Selector selector = Add<Selector>(name);
        selector.prefabs = new RectTransform[items.Length];
        for (int i = 0; i < items.Length; i++)
            selector.prefabs[i] = Add<RectTransform>(items[i], selector.transform, 300 * i, 0);
        selector.xOffset = -300;
        return selector;
    }
}
