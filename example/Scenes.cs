// The example's scenes, built in code as Unity would load them, with blank placeholder art:
// Preloader, Titlescreen, GameCore, IntroScene and Outro here, the maps in Maps.cs; the Resources.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using static Build;

public static class Scenes
{
    public const string FirstMap = "Map1";
    /// <summary>
    /// The Player object's start position and MainSystem.spawnPosition both read this value, so
    /// both begin at (0, -2).
    /// </summary>
    public static readonly Vector3 Spawn = new Vector3(0, -2, 0);

    /// <summary>
    /// This is set once in Register and read by Player through characterAtlas. Player only runs
    /// when GameCore is built, after Register, so the atlas exists by then.
    /// </summary>
    static SpriteAtlas characters;
    /// <summary>
    /// Entries are keyed by item name (RustyKey, Apple). Scripting looks items up by those names,
    /// so Item must run before any room is built, or the indexer throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<string, ItemScriptable> Items = new Dictionary<string, ItemScriptable>();

    /// <summary>Registers every scene and resource with the engine; the game starts with Engine.Start("Preloader").</summary>
    public static void Register()
    {
        // The interactable layer must exist before Player asks LayerMask.GetMask for it.
        Engine.AddLayer("interactable");
        // The atlas holds the player's four facings, with frames 0 to 2 and an item pose for each,
        // followed by the reddling facings, their frames and a stunned sprite.
        characters = Atlas("characters",
            "up_0", "down_0", "left_0", "right_0", "up_1", "up_2", "down_1", "down_2",
            "left_1", "left_2", "right_1", "right_2", "up_item", "down_item", "left_item", "right_item",
            "reddling_up_0", "reddling_down_0", "reddling_left_0", "reddling_right_0",
            "reddling_up_1", "reddling_up_2", "reddling_down_1", "reddling_down_2",
            "reddling_left_1", "reddling_left_2", "reddling_right_1", "reddling_right_2", "reddling_stunned");
        // Each item is stored both in Items and as a Resource under Item/ plus its name, so both
        // lookups return the same instance.
        Item("RustyKey", "Rusty Key", "An old key. It might open something.", usable: false, droppable: true);
        Item("Apple", "Apple", "A crisp red apple.", usable: true, droppable: true);
        Prefabs.Register();

        // Scene builders are only stored here; each runs when the engine builds that scene, and
        // Engine.Start builds Preloader first.
        Engine.RegisterScene("Preloader", () => Obj("Preloader").Add<Custom_preloader>());
        Engine.RegisterScene("Titlescreen", Titlescreen);
        Engine.RegisterScene("GameCore", GameCore);
        Engine.RegisterScene("Map1", Maps.Map1);
        Engine.RegisterScene("Map2", Maps.Map2);
        // Both typewriter scenes hand off when they finish: the intro loads GameCore and the outro
        // returns to Titlescreen.
        Engine.RegisterScene("IntroScene", () => TypeWriter("Intro", "GameCore", "Long ago, a worm lost its way.", "Only you can bring it home."));
        Engine.RegisterScene("Outro", () => TypeWriter("Outro", "Titlescreen", "The worm is home at last.", "Thank you for playing."));
    }

    /// <summary>
    /// When TextTypeWriter raises onDone, Util.LoadScene is called with next, so the scene moves on
    /// by itself once every line is typed.
    /// </summary>
    static void TypeWriter(string name, string next, params string[] lines)
    {
        GameObject g = Obj(name);
        // Util is added before TextTypeWriter so the configure lambda can wire onDone to a
        // component that already exists.
        Util util = g.Add<Util>();
        g.Add<TextTypeWriter>(t =>
        {
            t.textBox = Text<TextMeshPro>(name + "Text", g.transform);
            t.messages.AddRange(lines);
            t.delay = 0.03f;
            Wire(t.onDone, util.LoadScene, next);
        });
    }

    /// <summary>
    /// The item is created as a ScriptableObject outside any scene. A second call with the same
    /// name replaces both the dictionary entry and the resource.
    /// </summary>
    static void Item(string name, string display, string description, bool usable, bool droppable)
    {
        ItemScriptable item = ScriptableObject.CreateInstance<ItemScriptable>();
        item.name = name;
        item.displayName = display;
        item.description = description;
        item.usable = usable;
        item.droppable = droppable;
        Items[name] = item;
        Engine.RegisterResource("Item/" + name, item);
    }

    /// <summary>
    /// Two child AudioSources are created, one for music and one for clips, plus a system bank and
    /// a core bank. oneShotScene is true on the title screen and false in GameCore.
    /// </summary>
    static AudioEngine Audio(bool oneShotScene)
    {
        GameObject g = Obj("AudioEngine");
        return g.Add<AudioEngine>(a =>
        {
            a.oneShotScene = oneShotScene;
            a.musicPlayer = Obj("Music", 0, 0, g.transform).Add<AudioSource>();
            a.clipPlayer = Obj("Clips", 0, 0, g.transform).Add<AudioSource>();
            a.systemSoundBank = Bank("optionscroll", "optionselect", "optioncancel", "item_a", "item_r", "hit", "area_c", "click", "load", "save");
            a.coreSoundBank = Bank("laser", "success", "click", "punch", "rustle", "chime");
        });
    }

    static void Titlescreen()
    {
        // The loading camera carries the loadcamera tag and shows a Loading... text on its child
        // canvas.
        GameObject load = Obj("LoadCamera", tag: "loadcamera");
        Text<TextMeshProUGUI>("Loading", Obj("LoadingCanvas", 0, 0, load.transform).transform, "Loading...");
        Audio(true);
        GameObject canvas = Obj("TitleCanvas");
        Text<TextMeshProUGUI>("Title", canvas.transform, "A PUZZLE ADVENTURE");
        TextMeshProUGUI options = Text<TextMeshProUGUI>("Menu", canvas.transform);
        // The saved canvas starts inactive and is handed to TitleScreenControl as gameCanvas.
        GameObject saved = Obj("SavedCanvas", 0, 0, null, active: false);
        Obj("TitleScreen").Add<TitleScreenControl>(t => { t.optionsText = options; t.gameCanvas = saved; });
    }

    static void GameCore()
    {
        GameObject cam = Obj("Main Camera", tag: "MainCamera");
        cam.Add<Camera>();
        cam.Add<PixelPerfectCamera>();
        // The shaders are looked up by name when the scene is built; FinalComposite gets the bloom
        // shader, a composite material and 3 iterations.
        cam.Add<FinalComposite>(f => { f.bloomShader = Shader.Find("Bloom"); f.finalComp = new Material(Shader.Find("FinalComposite")); f.iterations = 3; });
        Obj("Vignette").Add<AttachedToCamera>();
        // Each platform layout is an empty named object built as an asset. spawnOnStart is set so
        // the spawner acts from its own Start.
        Obj("TouchControls").Add<PlatformSpecificSpawner>(p =>
        {
            p.spawnOnStart = true;
            p.desktop32 = Engine.Asset(() => Obj("Layout_3_2"));
            p.mobile169 = Engine.Asset(() => Obj("Layout_16_9"));
            p.mobile43 = Engine.Asset(() => Obj("Layout_4_3"));
            p.mobileiosx = Engine.Asset(() => Obj("Layout_iPhoneX"));
        });
        // This camera is passed to MainSystem as loadingCamera at the end of this scene.
        Camera loading = Obj("Loading Camera").Add<Camera>();
        Text<TextMeshProUGUI>("Loading", loading.transform, "Loading...");

        Obj("CoreInput").Add<CoreInput>();
        Obj("EventBus").Add<EventBus>();
        Obj("SaveSystem").Add<SaveSystem>();
        AudioEngine audio = Audio(false);
        // The music manager shares the AudioEngine's music player rather than owning a source of
        // its own.
        Obj("CoreMusicManager").Add<CoreMusicManager>(m => m.coreSource = audio.musicPlayer);
        Obj("FadeScreen").Add<FadeScreen>(f => f.fadeMaterial = new Material(Shader.Find("Fade")));
        Obj("MessageControl").Add<MessageControl>(m => { m.textbox = TextBox("MessageBox"); m.typingSpeed = 0.02f; });
        Obj("DialogueControl").Add<DialogueControl>(d => d.textbox = TextBox("DialogueBox"));
        Obj("ItemManager").Add<ItemManager>();
        // Map1 and Map2 go into a fresh RoomDb with the numbers 1, 1 and 2, 2. Both names match
        // scenes registered in Register.
        Obj("RoomManager").Add<RoomManager>(r =>
        {
            r.roomdb = ScriptableObject.CreateInstance<RoomDb>();
            r.roomdb.rooms.Add(DbRoomContainer.GetNewRoom("Map1", 1, 1));
            r.roomdb.rooms.Add(DbRoomContainer.GetNewRoom("Map2", 2, 2));
        });
        GameObject lighting = Obj("Lighting");
        Lighting light = lighting.Add<Lighting>(l =>
        {
            l.multiply = new Material(Shader.Find("Multiply"));
            l.additve = new Material(Shader.Find("Additive"));
            l.ambientColor = new Color(0.2f, 0.2f, 0.4f, 1f);
            l.lightIntensity = 0.8f;
        });
        // When OnEnabled fires, both MakeLightsRenderer and MakeAmbientRenderer run on the same
        // Lighting component.
        lighting.Add<OnEnabled>(o => { Wire(o.onEnabledCalled, light.MakeLightsRenderer); Wire(o.onEnabledCalled, light.MakeAmbientRenderer); });
        // Behaviours built in a scene are woken in the order they were added. MainSystem is added
        // after the menus and the player, so it wakes after them.
        Menus();
        Player();
        Obj("MainSystem").Add<MainSystem>(m =>
        {
            m.autoLoadMap = true;
            m.useSaveFile = true;
            // defaultMap is FirstMap, the same Map1 name registered as a scene and entered in the
            // room database.
            m.defaultMap = FirstMap;
            m.spawnPosition = Spawn;
            m.loadingCamera = loading;
        });
    }

    /// <summary>
    /// The name and message texts are children of the box and are named after it, for example
    /// MessageBoxName and MessageBoxText.
    /// </summary>
    static BasicTextBox TextBox(string name)
    {
        GameObject box = Obj(name);
        return box.Add<BasicTextBox>(b =>
        {
            b.nameDisplay = Text<TextMeshProUGUI>(name + "Name", box.transform);
            b.messageDisplay = Text<TextMeshProUGUI>(name + "Text", box.transform);
        });
    }

    /// <summary>
    /// Four menu controllers are built, each with a canvas that starts inactive. They are collected
    /// in the order items, save, load, options, and that list goes to UIHubControl along with the
    /// hub canvas, which starts active.
    /// </summary>
    static void Menus()
    {
        GameObject hub = Obj("HubCanvas");
        TextMeshProUGUI hubText = Text<TextMeshProUGUI>("HubMenu", hub.transform);
        var menus = new List<MenuUI>();

        GameObject itemsCanvas = Obj("ItemsCanvas", active: false);
        GameObject itemOptions = Obj("ItemOptions", 0, 0, itemsCanvas.transform, active: false);
        menus.Add(Obj("ItemsMenu").Add<ItemManagerUiControl>(m =>
        {
            m.keyItemCanvas = itemsCanvas.Add<Canvas>();
            m.itemName = Text<TextMeshProUGUI>("ItemList", itemsCanvas.transform);
            m.itemAmount = Text<TextMeshProUGUI>("ItemAmounts", itemsCanvas.transform);
            m.itemDesciption = Text<TextMeshProUGUI>("ItemDescription", itemsCanvas.transform);
            m.options_menu = itemOptions;
            m.options_text = Text<TextMeshProUGUI>("ItemOptionsText", itemOptions.transform);
        }));

        GameObject saveCanvas = Obj("SaveCanvas", active: false);
        menus.Add(Obj("SaveMenu").Add<SaveUIControl>(m =>
        {
            m.saveCanvas = saveCanvas;
            // confirmObject and gameSavedPopUp take the text's GameObject, not the text component.
            m.confirmObject = Text<TextMeshProUGUI>("SaveQuestion", saveCanvas.transform, "Save the game?").gameObject;
            m.optionsObject = Obj("SaveOptions", 0, 0, saveCanvas.transform);
            m.optionsText = Text<TextMeshProUGUI>("SaveOptionsText", m.optionsObject.transform);
            m.gameSavedPopUp = Text<TextMeshProUGUI>("GameSaved", saveCanvas.transform, "Game saved!").gameObject;
        }));

        GameObject loadCanvas = Obj("LoadCanvas", active: false);
        menus.Add(Obj("LoadMenu").Add<LoadUIControl>(m =>
        {
            m.loadCanvas = loadCanvas;
            // The load question is not stored on the controller; it appears only as a child of
            // loadCanvas.
            Text<TextMeshProUGUI>("LoadQuestion", loadCanvas.transform, "Load the saved game?");
            m.optionsText = Text<TextMeshProUGUI>("LoadOptionsText", loadCanvas.transform);
        }));

        GameObject optionsCanvas = Obj("OptionsCanvas", active: false);
        menus.Add(Obj("OptionsMenu").Add<InGameOptionsControl>(m =>
        {
            // InGameOptionsControl's canvas field is named loadCanvas; it receives OptionsCanvas
            // here.
            m.loadCanvas = optionsCanvas;
            m.optionsText = Text<TextMeshProUGUI>("OptionsText", optionsCanvas.transform);
        }));

        Obj("UIHubControl").Add<UIHubControl>(u =>
        {
            u.hubUI = hub.Add<Canvas>();
            u.menuItem = hubText;
            u.uiControls.AddRange(menus);
        });
    }

    /// <summary>
    /// The player is built at Spawn with a body collider, trigger boxes for the hand and for
    /// interaction, and an exclamation mark one unit above. A separate DummyPlayer root is placed
    /// at the same spot.
    /// </summary>
    static void Player()
    {
        GameObject player = Obj("Player", Spawn.x, Spawn.y, tag: "Player");
        player.Add<Rigidbody2D>();
        // The 0.6 square is raised by 0.3, so it spans from the pivot up to 0.6 above it rather
        // than being centred on the pivot.
        player.Add<BoxCollider2D>(b => { b.size = new Vector2(0.6f, 0.6f); b.offset = new Vector2(0, 0.3f); });
        SpriteRenderer body = player.Add<SpriteRenderer>();
        GameObject hand = Obj("Hand", 0, 0, player.transform, tag: "handattack");
        hand.Add<BoxCollider2D>(b => { b.isTrigger = true; b.size = new Vector2(0.5f, 0.5f); });
        GameObject box = Obj("InteractionBox", 0, 0, player.transform);
        box.Add<BoxCollider2D>(b => { b.isTrigger = true; b.size = new Vector2(0.5f, 0.5f); });
        GameObject mark = Obj("ExclamationMark", 0, 1, player.transform);
        // DummyPlayer is a root object, not a child of the player, so moving the player does not
        // move it.
        GameObject dummy = Obj("DummyPlayer", Spawn.x, Spawn.y);
        dummy.Add<SpriteRenderer>();
        player.Add<TopDownMovement>(t =>
        {
            t.runSpeed = 4f;
            t.runFps = 0.15f;
            t.mainRenderer = body;
            t.handAttack = hand.Add<SpriteRenderer>(r => r.sprite = Blank("hand"));
            t.interactionBox = box.GetComponent<BoxCollider2D>();
            t.exclamationMarkR = mark.Add<SpriteRenderer>(r => r.sprite = Blank("exclamation"));
            t.dummyPlayer = dummy;
            t.characterAtlas = characters;
            // Only interactable is added to the layers in Register; the punch mask is built from
            // the name hittable.
            t.interactionLayer = LayerMask.GetMask("interactable");
            t.punchLayer = LayerMask.GetMask("hittable");
            t.mainLocalBook = Book("PlayerBook", player.transform);
        });
    }

    /// <summary>
    /// This returns the atlas set in Register, and is null before Register runs.
    /// </summary>
    public static SpriteAtlas Characters => characters;
}
