// Plays the engine's part for the scripts in src/: builds the scenes from the real classes, as the scene files
// would hold them (which objects exist, inspector values, what each button calls), runs their messages in the
// engine's order and turns typed commands into taps, touches and collisions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Host
{
    /// <summary>One part of a level: its platform, obstacle, portal (or finish) and trap, if any.</summary>
    public class Stage
    {
        /// <summary>
        /// Root holds the stage's objects, and Level() treats the stage whose Root is active as the
        /// current one. Platform and Obstacle are what the land, head and hit commands make the
        /// player touch.
        /// </summary>
        public GameObject Root, Platform, Obstacle;
        public Transition Portal;
        /// <summary>
        /// Null when the stage has none. The trap command then falls through to the does-not-fit
        /// message.
        /// </summary>
        public Trap Trap;
    }

    /// <summary>
    /// Every star image of both scenes shares these two sprites. Show prints a star's sprite name,
    /// so these names are how lit and unlit stars are told apart.
    /// </summary>
    private static readonly Sprite StarOn = new Sprite { name = "star on" }, StarOff = new Sprite { name = "star off" };

    /// <summary>
    /// Build index of the loaded scene: 0 routes unmatched commands to Menu, and any other index
    /// routes them to Level.
    /// </summary>
    public int Scene;
    /// <summary>
    /// A value of -1 means no load is waiting. A script's LoadScene only records its index here, so
    /// the scene is not torn down in the middle of a message; LoadPending loads it after the frame
    /// or command.
    /// </summary>
    private int pendingScene = -1;
    /// <summary>
    /// Holds only objects made by Window, in creation order; show lists the active ones by name.
    /// </summary>
    private readonly List<GameObject> windows = new List<GameObject>();
    /// <summary>The platform the player's feet or head are in, while they are.</summary>
    private GameObject feet, head;

    /// <summary>
    /// Filled by BuildMenu. Once a level loads, these still refer to the menu's destroyed objects,
    /// which then compare equal to null.
    /// </summary>
    public WindowLevelController LevelWindow;
    public WindowReview Review;
    public SettingsWindow Settings;
    public AdBanner Banner;
    public IAPController Store;
    public MenuLevel Background;
    public Border Border;

    /// <summary>
    /// Set only by BuildLevel; the level commands and show in a level use them.
    /// </summary>
    public Player Player;
    public Stage[] Stages;

    /// <summary>Options: --mobile (a phone, online), --offline (no network), --data DIR (the save folder).</summary>
    public Host(params string[] args)
    {
        // --mobile and --offline are plain flags. --data takes the next argument as the save
        // folder; without it the save folder is a runner-game folder under local application data.
        Application.isMobilePlatform = args.Contains("--mobile");
        Application.internetReachability = args.Contains("--offline") ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        int data = Array.IndexOf(args, "--data");
        Application.persistentDataPath = data >= 0 ? args[data + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");
        // Deferred; see pendingScene.
        SceneManager.Loader = index => pendingScene = index;
        // The menu, build index 0, is always built first.
        Load(0);
    }

    /// <summary>Ends the loaded scene, then builds the one of this build index: 0 the menu, 1 to 6 the levels.</summary>
    public void Load(int index)
    {
        // The old scene's awoken scripts get OnDestroy before anything of the new scene exists.
        Engine.Unload();
        windows.Clear();
        // Contacts belong to the old scene's platforms, so none carries over.
        feet = head = null;
        Scene = index;
        if (index == 0) BuildMenu();
        else BuildLevel(index);
        // Every Awake of the new scene runs before any Start, as in the engine; scripts in hidden
        // windows wait until the window is shown.
        Engine.Awake();
        Engine.StartPending();
    }

    public void Frame()
    {
        // Catches scripts switched on since the last frame or command, so each gets Start before
        // its first FixedUpdate or Update.
        Engine.StartPending();
        // A time scale of 0, as while paused, skips FixedUpdate and the movement step, but Update
        // still runs.
        if (Time.timeScale > 0)
        {
            Engine.SendAll("FixedUpdate");
            Physics();
        }
        Engine.SendAll("Update");
        // Runs last, so a scene change asked for during any message of this frame happens once the
        // frame is over.
        LoadPending();
    }

    private void Physics()
    {
        // Plain motion with no collision detection: at the 0.02 fixed step, a body with velocity
        // (0, 0, 20) moves 0.4 along z per step. Contacts come only from the land, head and hit
        // commands.
        foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
            body.transform.position += body.velocity * Time.fixedDeltaTime;
        // Stay messages repeat every step while a contact is recorded. Once its stage is switched
        // off, the platform's stays stop, even though feet or head still hold it.
        if (feet != null && feet.activeInHierarchy) Engine.Send(Player, "OnCollisionStay", new Collision(feet));
        if (head != null && head.activeInHierarchy) Engine.Send(Player, "OnTriggerStay", head.GetComponent<Collider>());
        // In a level, Border still refers to the menu's destroyed border, which compares equal to
        // null, so only the menu runs this check.
        if (Border != null)
            foreach (Collider collider in Object.FindObjectsOfType(typeof(Collider)))
                if (collider.transform.parent?.GetComponent<Block>() != null && collider.transform.position.z <= Border.transform.position.z)
                    Engine.Send(Border, "OnTriggerEnter", collider);
    }

    private void LoadPending()
    {
        // Cleared before loading, so a LoadScene made during the new scene's Awake or Start is
        // kept for the next call instead of being overwritten.
        int index = pendingScene;
        pendingScene = -1;
        if (index >= 0) Load(index);
    }

    /// <summary>Carries out one typed command; false once the program quits.</summary>
    public bool Run(string line)
    {
        // Extra spaces are dropped, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "step":
                    // step N runs N frames; zero or a negative N runs none.
                    for (int i = int.Parse(words[1]); i > 0; i--) Frame();
                    break;
                case "show":
                    Show();
                    break;
                case "background":
                    // Focus is lost before the pause begins; on the way back, the pause ends
                    // before focus returns.
                    Engine.SendAll("OnApplicationFocus", false);
                    Engine.SendAll("OnApplicationPause", true);
                    break;
                case "foreground":
                    Engine.SendAll("OnApplicationPause", false);
                    Engine.SendAll("OnApplicationFocus", true);
                    break;
                case "quit":
                    Engine.SendAll("OnApplicationQuit");
                    return false;
                case "touch":
                    // The form is touch PHASE X Y, and the phase name is matched ignoring case,
                    // e.g. touch began 540 960. The touch lasts exactly one frame.
                    Input.touches = new[] { new Touch { phase = Enum.Parse<TouchPhase>(words[1], true), position = new Vector2(Number(words[2]), Number(words[3])) } };
                    Frame();
                    Input.touches = new Touch[0];
                    break;
                case "drag":
                    // drag DX DY holds mouse button 0 for one frame with that movement, which
                    // Input.GetAxis returns for Mouse X and Mouse Y.
                    Input.mouseHeld = true;
                    Input.mouseDelta = new Vector2(Number(words[1]), Number(words[2]));
                    Frame();
                    Input.mouseHeld = false;
                    break;
                default:
                    // Any other command belongs to the loaded scene's own set.
                    if (!(Scene == 0 ? Menu(words) : Level(words))) Console.WriteLine($"'{line}' does not fit scene {Scene}");
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Bad numbers, an unknown touch phase and missing words are reported, and the program
            // goes on; other exceptions are not caught here.
            Console.WriteLine($"'{line}': {e.Message}");
        }
        // Every command ends this way, so a window that a command shows gets its Start, and a
        // scene change it asks for happens without a step.
        Engine.StartPending();
        LoadPending();
        return true;
    }

    /// <summary>
    /// Invariant culture, so 0.5 is read with a dot whatever the machine's locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private bool Menu(string[] words)
    {
        // Looked up before the switch, so the lookup runs even for commands that do not use it.
        SettingsController settings = Settings.GetComponent<SettingsController>();
        switch (words[0])
        {
            case "levels":
                LevelWindow.gameObject.SetActive(true);
                LevelWindow.Activate();
                break;
            case "level":
                // level N is 1-based, so level 1 is Levels[0]; a number outside 1 to 6 is reported
                // as out of range.
                LevelWindow.Levels[int.Parse(words[1]) - 1].StartLevel();
                break;
            case "review":
                Review.SetReview(int.Parse(words[1]));
                break;
            case "settings":
                Settings.gameObject.SetActive(true);
                break;
            case "sensitivity":
                // The slider is set before its handler is called, so the handler finds the new
                // value on it.
                Settings.SliderSensetivity.value = Number(words[1]);
                settings.ChangeSensetivity(Settings.SliderSensetivity);
                break;
            case "music":
                Settings.SliderMusicVolume.value = Number(words[1]);
                settings.ChangeMusicVolume(Settings.SliderMusicVolume);
                break;
            case "sounds":
                Settings.SliderSoundsVolume.value = Number(words[1]);
                settings.ChangeSoundsVolume(Settings.SliderSoundsVolume);
                break;
            case "login":
                WindowGoogleServicies.instance.Auth();
                break;
            case "achievements":
                PlayGamesController.instance.ShowAchivementWindow();
                break;
            case "leaderboard":
                PlayGamesController.instance.ShowLeaderboard();
                break;
            case "delay":
                // The remaining words are joined again with single spaces, so delay 1 30 passes "1
                // 30".
                NotificationsController.instance.OnTimeInput(string.Join(" ", words.Skip(1)));
                break;
            case "remind":
                NotificationsController.instance.CreateNotification();
                break;
            default:
                return false;
        }
        return true;
    }

    private bool Level(string[] words)
    {
        GameController game = GameController.instance;
        // The current stage is the first one whose root is switched on; in a newly loaded level
        // that is Stage1.
        Stage stage = Stages.First(s => s.Root.activeSelf);
        switch (words[0])
        {
            case "train":
                game.EndTraining();
                break;
            case "go":
                game.StartLevel();
                break;
            case "pause":
                game.Pause();
                break;
            case "resume":
                game.UnPause();
                break;
            case "restart":
                game.RestartLevel();
                break;
            case "menu":
                game.BackInMenu();
                break;
            case "land":
                // Recording the platform makes Physics send OnCollisionStay on each step until
                // leave.
                feet = stage.Platform;
                Engine.Send(Player, "OnCollisionEnter", new Collision(feet));
                break;
            case "leave":
                // Exit names the current stage's platform, whatever feet held.
                feet = null;
                Engine.Send(Player, "OnCollisionExit", new Collision(stage.Platform));
                break;
            case "head":
                // Like land, but as a trigger on the platform's collider, with OnTriggerStay on
                // each step until clear.
                head = stage.Platform;
                Engine.Send(Player, "OnTriggerEnter", head.GetComponent<Collider>());
                break;
            case "clear":
                head = null;
                Engine.Send(Player, "OnTriggerExit", stage.Platform.GetComponent<Collider>());
                break;
            case "hit":
                // Sends only the enter message; no stay follows.
                Engine.Send(Player, "OnCollisionEnter", new Collision(stage.Obstacle));
                break;
            case "portal":
                Engine.Send(Player, "OnCollisionEnter", new Collision(stage.Portal.gameObject));
                break;
            // Only a stage with a trap matches; otherwise the command is reported as not fitting
            // the scene.
            case "trap" when stage.Trap != null:
                stage.Trap.PlayAudio();
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>Prints what the screen shows; the scripts' OnGUI draws on it here.</summary>
    private void Show()
    {
        // A level is assumed while GameController.instance is set.
        bool level = GameController.instance != null;
        Console.WriteLine($"scene {Scene}, time scale {Time.timeScale}, target {Application.targetFrameRate} fps" +
                          (level ? $", paused {GameController.instance.IsPause}" : ""));
        Console.WriteLine("windows: " + string.Join(", ", windows.Where(w => w.activeInHierarchy).Select(w => w.name)));
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType(typeof(TextMeshProUGUI)))
            Console.WriteLine($"text {text.gameObject.name}: \"{text.text}\" {text.color}");
        foreach (Image image in Object.FindObjectsOfType(typeof(Image)))
            Console.WriteLine($"image {image.gameObject.name}: {image.sprite.name}");
        foreach (Slider slider in Object.FindObjectsOfType(typeof(Slider)))
            Console.WriteLine(FormattableString.Invariant($"slider {slider.gameObject.name}: {slider.value}"));
        if (level)
            Console.WriteLine($"player at {Player.transform.position}, velocity {Player.GetComponent<Rigidbody>().velocity}, " +
                              $"camera angles {Player.Camera.transform.rotation.eulerAngles}");
        else
            foreach (Block block in Background.BlockObjects.Where(b => b != null))
                Console.WriteLine($"block at {block.transform.position}: {string.Join(", ", block.Walls.Select(w => w.material.name))}");
        // OnGUI runs last, so the scripts' GUI lines follow the host's own lines.
        Engine.SendAll("OnGUI");
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        // Each new object joins the scene list in its constructor, but none of its scripts run
        // until Load's Engine.Awake or a later SetActive(true).
        var made = new GameObject(name) { tag = tag };
        // Through its parent, the object takes its active state and its world position.
        if (parent != null) made.transform.parent = parent.transform;
        return made;
    }

    /// <summary>
    /// Returns the added component rather than the new object.
    /// </summary>
    private static T Make<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component, new() =>
        Make(name, parent, tag).AddComponent<T>();

    /// <summary>
    /// Sets the world position with x at 0 and returns the same object, so calls can be chained.
    /// </summary>
    private static GameObject At(GameObject gameObject, float y, float z)
    {
        gameObject.transform.position = new Vector3(0, y, z);
        return gameObject;
    }

    private GameObject Window(string name, bool active)
    {
        GameObject window = Make(name);
        // A hidden window's scripts get no Awake or Start until it is shown.
        window.SetActive(active);
        windows.Add(window);
        return window;
    }

    private static void Translated(string name, GameObject parent, string english, string russian)
    {
        // One text object carrying both wordings, in English and in Russian.
        TextTranslator translator = Make<TextMeshProUGUI>(name, parent).gameObject.AddComponent<TextTranslator>();
        translator.EnglishText = english;
        translator.RussianText = russian;
    }

    /// <summary>
    /// Five texts named name1 to name5, e.g. Level2 Limit1 to Level2 Limit5.
    /// </summary>
    private static TextMeshProUGUI[] Texts(string name, GameObject parent) =>
        Enumerable.Range(1, 5).Select(i => Make<TextMeshProUGUI>(name + i, parent)).ToArray();

    /// <summary>Five star images, unlit, each with its animator.</summary>
    private static Image[] Stars(string name, GameObject parent) =>
        Enumerable.Range(1, 5).Select(i =>
        {
            Image star = Make<Image>(name + i, parent);
            star.sprite = StarOff;
            star.gameObject.AddComponent<Animator>();
            return star;
        }).ToArray();

    private static AudioSource Sound(string name, GameObject parent, string tag)
    {
        AudioSource source = Make<AudioSource>(name, parent, tag);
        // The clip takes the source's name in lower case, e.g. Death gives death, which is the
        // name the printed sound lines show.
        source.clip = new AudioClip { name = name.ToLowerInvariant() };
        return source;
    }

    /// <summary>What the menu and the levels both hold.</summary>
    private static void Common()
    {
        SaveController save = Make<SaveController>("SaveController");
        // Each public SaveController field whose name starts with Name gets that name as its
        // value, so each holds a different string.
        foreach (FieldInfo field in typeof(SaveController).GetFields().Where(f => f.Name.StartsWith("Name")))
            field.SetValue(save, field.Name);
        // Music is left untagged, unlike the click and level sounds, which are tagged Sound.
        Sound("Music", null, "Untagged");
        Make<PlayGamesController>("PlayGames");
        AdInterstitial interstitial = Make<AdInterstitial>("AdInterstitial");
        interstitial.AdUnitId = "interstitial-unit";
        interstitial.TestAdUnitId = "test-interstitial-unit";
        // Test mode, with its own test unit ids.
        interstitial.IsTest = true;
        Make<FPSShow>("FPS");
        Make<ApplicationFPS>("ApplicationFPS");
    }

    private void BuildMenu()
    {
        Common();
        Sound("ClickSound", null, "Sound");
        MenuController menu = Make<MenuController>("MenuController");

        // The level window starts hidden and the unlock window starts shown.
        GameObject levelWindow = Window("LevelWindow", false), unlockWindow = Window("UnlockWindow", true);
        Store = unlockWindow.AddComponent<IAPController>();
        Store.WindowUnlockLevels = unlockWindow;
        LevelWindow = levelWindow.AddComponent<WindowLevelController>();
        LevelWindow.TextCountStars = Make<TextMeshProUGUI>("StarTotal", levelWindow);
        LevelWindow.UnlockLevels = Make("UnlockButton", levelWindow);
        LevelWindow.Levels = Enumerable.Range(1, 6).Select(level =>
        {
            LevelControl control = Make<LevelControl>("Level" + level, levelWindow);
            control.ValLevel = level;
            // The stars needed rise by four per level: 0 for level 1, 8 for level 3, 20 for level
            // 6.
            control.NeedStars = (level - 1) * 4;
            // A level's thresholds rise with it, from five stars to one.
            control.CountAttempsFor5Stars = level + 1;
            // For level 2, the five thresholds are 3, 6, 9, 12 and 15.
            control.CountAttempsFor4Stars = 2 * (level + 1);
            control.CountAttempsFor3Stars = 3 * (level + 1);
            control.CountAttempsFor2Stars = 4 * (level + 1);
            control.CountAttempsFor1Stars = 5 * (level + 1);
            control.LockBlock = Make("Level" + level + " Lock", control.gameObject);
            control.TextLockStars = Make<TextMeshProUGUI>("Level" + level + " NeedStars", control.LockBlock);
            control.Stars = Stars("Level" + level + " Star", control.gameObject);
            // Kept in the same order as Stars, so animator i belongs to star i.
            control.AnimatorsStar = control.Stars.Select(s => s.GetComponent<Animator>()).ToArray();
            control.IconEnableStar = StarOn;
            control.IconDisableStar = StarOff;
            control.TextLevelAttempts = Make<TextMeshProUGUI>("Level" + level + " Attempts", control.gameObject);
            control.TextMinAttempts = Texts("Level" + level + " Limit", control.gameObject);
            control.WindowUnlockLevels = unlockWindow;
            control.WindowSelectLevels = levelWindow;
            return control;
        }).ToArray();

        GameObject reviewWindow = Window("ReviewWindow", false);
        menu.ReviewWindow = reviewWindow;
        Review = reviewWindow.AddComponent<WindowReview>();
        Review.TextThanks = Make<TextMeshProUGUI>("Thanks", reviewWindow);
        Review.TextThanks.text = "Thank you!";
        // The thanks text and the go button start hidden.
        Review.TextThanks.gameObject.SetActive(false);
        Review.ButtonGo = Make("GoButton", reviewWindow);
        Review.ButtonGo.SetActive(false);
        Review.EnableStar = StarOn;
        Review.DisableStar = StarOff;
        Review.ButtonsRating = Stars("Rating", reviewWindow);

        GameObject prompt = Window("PlayServicesWindow", true);
        prompt.AddComponent<WindowGoogleServicies>();
        menu.QuestionPlayServiciesWindow = prompt;
        Translated("SignInText", prompt, "Sign in to Play Games?", "Войти в Play Игры?");

        GameObject settingsWindow = Window("SettingsWindow", true);
        SettingsController settings = settingsWindow.AddComponent<SettingsController>();
        // Both scenes give these empty lists rather than null.
        settings.Musics = new List<AudioSource>();
        settings.Audios = new List<AudioSource>();
        Settings = settingsWindow.AddComponent<SettingsWindow>();
        Settings.SliderSensetivity = Make<Slider>("Sensitivity", settingsWindow);
        Settings.SliderMusicVolume = Make<Slider>("MusicVolume", settingsWindow);
        Settings.SliderSoundsVolume = Make<Slider>("SoundsVolume", settingsWindow);

        Banner = Make<AdBanner>("AdBanner");
        Banner.BannerId = "banner-unit";
        Banner.TestBannerId = "test-banner-unit";
        Banner.IsTest = true;

        NotificationsController reminder = Make<NotificationsController>("Notifications");
        reminder.ChannelId = "reminders";
        reminder.NotificationsDelay = 86400;
        reminder.HeadEng = "Time to fly!";
        reminder.DescriptionEng = "Your next level is waiting.";
        reminder.HeadRus = "Пора в полёт!";
        reminder.DescriptionRus = "Следующий уровень ждёт тебя.";

        // The background: blocks scroll from the spawn point toward the camera and the border behind it.
        GameObject assets = Make("Assets");
        // Switched off, so the prefab block under it gets no Awake or Start, is never found by
        // FindObjectsOfType and never reaches the border check.
        assets.SetActive(false);
        Background = Make<MenuLevel>("MenuLevel");
        Background.BlockPrefab = Block(assets, 0);
        // Blocks spawn at z 140, where the farthest of the three starting blocks stands.
        Background.PointSpawnBlocks = At(Make("BlockSpawn"), 0, 140);
        Background.BlocksSpeed = new Vector3(0, 0, 0.5f);
        Background.Materials = new[] { "Red", "Green", "Blue" }.Select(n => new Material { name = n }).ToArray();
        // Three live blocks with no parent, at z 0, 70 and 140, 70 apart.
        Background.BlockObjects = new[] { 0, 70, 140 }.Select(z => Block(null, z).GetComponent<Block>()).ToList();
        Border = Make<Border>("Border");
        // The border stands at z -30 with its own collider.
        At(Border.gameObject, 0, -30).AddComponent<Collider>();

        GameObject title = Make("Title");
        Translated("PlayText", title, "Play", "Играть");
        Translated("SettingsText", title, "Settings", "Настройки");
        Make<FirebaseController>("Firebase");
    }

    private static GameObject Block(GameObject parent, float z)
    {
        Block block = Make<Block>("Block", parent);
        block.Walls = new[] { Make<MeshRenderer>("WallLeft", block.gameObject), Make<MeshRenderer>("WallRight", block.gameObject) };
        // The collider is a child of the block, which is how Physics recognises a block's
        // collider.
        Make<Collider>("BlockCollider", block.gameObject);
        return At(block.gameObject, 0, z);
    }

    private void BuildLevel(int index)
    {
        Common();
        SettingsController settings = Make<SettingsController>("Settings");
        settings.Musics = new List<AudioSource>();
        settings.Audios = new List<AudioSource>();

        // The player starts at (0, 1, 0), one unit above Stage1's platform.
        GameObject body = At(Make("Player"), 1, 0);
        body.AddComponent<Rigidbody>();
        Player = body.AddComponent<Player>();
        Player.MaxSpeed = 20;
        Player.StepUpSpeed = 0.5f;
        Player.Gravity = 15;
        Player.PermissibleGravity = -10;
        Player.SoundDeath = Sound("Death", body, "Sound");
        Player.SoundKnock = Sound("Knock", body, "Sound");
        Player.SoundTeleport = Sound("Teleport", body, "Sound");
        Player.SoundWin = Sound("Win", body, "Sound");
        Player.Camera = Make<Camera>("Camera", body);
        // Touch control sits on the camera but is handed the player's body object.
        Player.Camera.gameObject.AddComponent<TouchControl>().Player = body;

        GameController game = Make<GameController>("GameController");
        game.Player = Player;
        // The spawn point matches the player's start position.
        game.SpawnPoint = At(Make("SpawnPoint"), 1, 0);
        game.TrainingWindow = Window("TrainingWindow", false);
        Translated("TrainingText", game.TrainingWindow, "Drag to look where you fly.", "Веди пальцем, чтобы смотреть.");
        game.WindowPause = Window("PauseWindow", false);
        game.WinWindow = Window("WinWindow", false).AddComponent<WinWindow>();
        WinWindow result = game.WinWindow;
        // A level's build index equals its number, 1 to 6.
        result.Level = index;
        result.Stars = Stars("Result Star", result.gameObject);
        result.AnimatorsStar = result.Stars.Select(s => s.GetComponent<Animator>()).ToArray();
        result.TextMinAttempts = Texts("Result Limit", result.gameObject);
        result.TextAtempts = Make<TextMeshProUGUI>("Result Attempts", result.gameObject);
        result.IconEnableStar = StarOn;
        result.IconDisableStar = StarOff;

        HudController hud = Make<HudController>("Hud");
        hud.AnimationStageComplete = Make<Animator>("WhiteFlash", hud.gameObject);
        hud.AnimationLoses = Make<Animator>("RedFlash", hud.gameObject);

        // Stage1 spans z 0 to 100 and Stage2 spans z 200 to 300. Each has its platform at z, its
        // obstacle at z + 50 and its portal at z + 100, the last two one unit up.
        Stage first = BuildStage("Stage1", 0), second = BuildStage("Stage2", 200);
        // Stage2 starts switched off, so Level() picks Stage1 and FindObjectsOfType leaves
        // Stage2's objects out.
        second.Root.SetActive(false);
        // Only Stage1 has a trap.
        first.Trap = Make<Trap>("Trap", first.Root);
        first.Trap.animator = first.Trap.gameObject.AddComponent<Animator>();
        first.Trap.Audio = Sound("TrapSound", first.Trap.gameObject, "Sound");
        first.Trap.AnimationDelay = 1;
        first.Portal.NextStage = second.Root;
        first.Portal.NewMaxSpeedForPlayer = 30;
        // The arrival point is a child of Stage2 at (0, 1, 200), Stage2's start, turned 90 degrees
        // about y.
        first.Portal.PointTransition = At(Make("Stage2 Start", second.Root), 1, 200);
        first.Portal.PointTransition.transform.localRotation = Quaternion.Euler(0, 90, 0);
        // Stage2's portal is the finish.
        second.Portal.IsFinish = true;
        Stages = new[] { first, second };
    }

    private static Stage BuildStage(string name, float z)
    {
        GameObject root = Make(name);
        var stage = new Stage
        {
            Root = root,
            Platform = At(Make(name + " Platform", root, "Platform"), 0, z),
            Obstacle = At(Make(name + " Obstacle", root, "Obstacle"), 1, z + 50),
            Portal = Make<Transition>(name + " Portal", root, "Transition"),
        };
        // Platform and obstacle get colliders; the head command uses the platform's collider.
        stage.Platform.AddComponent<Collider>();
        stage.Obstacle.AddComponent<Collider>();
        At(stage.Portal.gameObject, 1, z + 100).AddComponent<Collider>();
        // Each portal knows the root of its own stage.
        stage.Portal.CurrentStage = root;
        return stage;
    }
}
