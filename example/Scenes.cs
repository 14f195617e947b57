// The scenes of the game and of the libraries' demo builds, as their scene files would hold them:
// each scene's objects, components and Inspector wiring. Blank sprites and clips stand for the art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityMyGoogleAds;
using UnityMyMultiLanguage;
using UnityMyUnityAds;

/// <summary>
/// Registers the scene builders of one build with Engine.AddScene. Register picks the set from the
/// build string, and any string not listed gets the game's Home, StageMenu and Game. Each builder
/// makes objects through Object, Add and Body, then fills the scripts' public fields in three ways:
/// by hand, through Wire's reflection over the fields, or through Buttons, which makes one button
/// per public method that takes no parameters. _buttonSound is set at the start of Register, before
/// any builder is registered, and Button reads it to decide whether to attach ButtonSE.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// ButtonSE needs the game's SaveManager, so only the game's buttons carry it.
    /// </summary>
    private static bool _buttonSound;

    public static void Register(string build)
    {
        // Only the exact string "game" turns the sound on. The default branch below also takes any
        // other string, which then gets the game's scenes without ButtonSE.
        _buttonSound = build == "game";
        switch (build)
        {
            case "language-demo":
                Engine.AddScene("MLDemoInit", () =>
                {
                    Add<MLManagerCustomAutoLoader>("MLManagerCustomAutoLoader");
                    Add<MLDemoInit>("MLDemoInit");
                });
                Engine.AddScene("MLDemoMain", () =>
                {
                    // The demo picker sits at the root and hands scene index 1 to the view. Its
                    // extra button calls the view's ShowHideScrollView.
                    MLScrollView view = LanguagePicker(null, 1);
                    Button("ShowHideScrollView", null, view.ShowHideScrollView);
                });
                break;
            case "admob-demo":
                Engine.AddScene("AdDemoInit", () => Add<UnityMyAdDemoInit>("UnityMyAdDemoInit"));
                // Wire fills the demo script's UI fields first. Buttons then adds one button per
                // public method of the script that takes no parameters, under the same object.
                Engine.AddScene("AdDemoMain", () => Buttons(Wire(Add<UnityMyAdDemoMain>("UnityMyAdDemoMain"))));
                break;
            case "unityads-demo":
                Engine.AddScene("UnityAdsDemoInit", () =>
                {
                    Add<UnityAdsManager>("UnityAdsManager");
                    Add<UnityAdsDemoInit>("UnityAdsDemoInit");
                });
                Engine.AddScene("UnityAdsDemo", () => Buttons(Wire(Add<UnityAdsDemo>("UnityAdsDemo"))));
                break;
            default:
                Engine.AddScene("Home", Home);
                Engine.AddScene("StageMenu", StageMenu);
                Engine.AddScene("Game", Game);
                break;
        }
    }

    private static void Home()
    {
        // SoundManager goes on the object named SaveManager, and SaveManager is added to that same
        // object below. The SE arrays follow enum name order, which matches SoundManager's
        // indexing by (int)type, so BlockBreak is entry 1.
        SoundManager sound = Add<SoundManager>("SaveManager");
        sound._bgmSource = Add<AudioSource>("BGM", sound.transform);
        sound._seSource = Add<AudioSource>("SE", sound.transform);
        // Three BGM clips. PlayBGM wraps stages over them, so stage index 4 gets 4 % 3 = 1, the
        // clip named BGM2.
        sound._bgmClips = Enumerable.Range(1, 3).Select(i => new AudioClip("BGM" + i)).ToArray();
        sound._gameSEClips = Enum.GetNames(typeof(SoundManager.GameSEType)).Select(n => new AudioClip(n)).ToArray();
        sound._commonSEClips = Enum.GetNames(typeof(SoundManager.CommonSEType)).Select(n => new AudioClip(n)).ToArray();
        sound.gameObject.AddComponent<SaveManager>()._soundManager = sound;
        Add<SceneManagerSE>("SceneManagerSE");
        Add<TapticManager>("TapticManager");
        Add<GoogleAnalyticsManager>("GoogleAnalyticsManager");
        Add<UnityAdsManager>("UnityAdsManager");
        Add<IgaworksInitManager>("IgaworksInitManager");
        Add<MLInitializer>("MLInitializer");

        HomeGUIManager home = Add<HomeGUIManager>("HomeGUIManager");
        // First throws unless HomeGUIManager declares a public OnTapticEngineButtonClick with no
        // parameters. The image of that method's button is handed to home together with the two
        // taptic sprites.
        home.tapticButton = Buttons(home).First(b => b.name == "OnTapticEngineButtonClick").image;
        home.tapticEnabledImage = new Sprite("TapticOn");
        home.tapticDisabledImage = new Sprite("TapticOff");
        Button("DebugOn", home.transform, () => home.SetStageDebugMode(true));
        Button("DebugOff", home.transform, () => home.SetStageDebugMode(false));
        // The mute button is made with no listener and then given a MuteButton and its two
        // sprites.
        MuteButton mute = Button("MuteButton", home.transform, null).gameObject.AddComponent<MuteButton>();
        mute._soundOn = new Sprite("SoundOn");
        mute._soundOff = new Sprite("SoundOff");
        // Both panels start hidden. The language picker inside the debug panel passes scene index
        // 0.
        home.AdPanel = Object("AdPanel", home.transform, false);
        home.LanguageDebugPanel = Object("LanguageDebugPanel", home.transform, false);
        LanguagePicker(home.LanguageDebugPanel.transform, 0);
    }

    private static void StageMenu()
    {
        StageMenuGUIManager menu = Add<StageMenuGUIManager>("StageMenuGUIManager");
        menu.m_MenuContent = Object("Content", menu.transform, true).transform;
        Button("BackHomeScene", menu.transform, menu.BackHomeScene);
        // The stage button is built at the root as a template. StageObject gets the button, a
        // Number text and a visible Lock child, and then the whole object is registered as the
        // menu's stage prefab.
        Button stage = Button("Stage", null, null);
        StageObject stageObject = stage.gameObject.AddComponent<StageObject>();
        stageObject.m_StageButton = stage;
        stageObject.m_StageText = Add<Text>("Number", stage.transform);
        stageObject.m_LockObject = Object("Lock", stage.transform, true);
        menu.m_MenuStagePrefab = Engine.Prefab(stage.gameObject);
    }

    private static void Game()
    {
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";

        // Body tags each object with its own name, so the Block, GameItem, Ball, Bottom and Bar
        // objects carry those tags.
        Block block = Body<Block>("Block", false, new Vector2(0, 0));
        block._blockSprites = Enumerable.Range(1, 6).Select(i => new Sprite("Block" + i)).ToArray();
        block._targetSprite = new Sprite("Star");
        block._unbreakerSprite = new Sprite("Unbreakable");
        block._effectPrefab = Add<ParticleSystem>("BlockEffect");
        block._effectPrefab.main.duration = 0.5f;
        Engine.Prefab(block._effectPrefab.gameObject);
        // Only the block prefab is registered under a path, MapObject/Block.
        Engine.Prefab(block.gameObject, "MapObject/Block");

        GameItem item = Body<GameItem>("GameItem", true, new Vector2(0, 0));
        // Sprites are made for only the first three ItemType names, in enum order.
        item._sptrites = Enum.GetNames(typeof(GameItem.ItemType)).Take(3).Select(n => new Sprite(n)).ToArray();
        Engine.Prefab(item.gameObject);

        ContentManager content = Add<ContentManager>("ContentManager");
        content._balls = Object("Balls", null, true).transform;
        // The same Blocks transform is both the ContentManager's block holder and MapCreater's
        // cube parent.
        content._blockContents = Add<Rigidbody2D>("Blocks").transform;
        content._gameItemPerfab = item;
        MapCreater map = Add<MapCreater>("MapCreater");
        map.m_StartCreatePos = new Vector2(-7, 4);
        map.m_CubeParent = content._blockContents;

        // The ball starts at y -10.4, which is 0.6 above the bar at y -11. It keeps the sprite
        // Body gave it, named Ball, as its normal look.
        BallController ball = Body<BallController>("Ball", false, new Vector2(0, -10.4f));
        ball._normalSprite = ball.GetComponent<SpriteRenderer>().sprite;
        ball._penetratingSprite = new Sprite("BallPenetrating");
        // Bottom is a trigger at y -14.5, just below the lowest y the camera shows.
        Body<Bottom>("Bottom", true, new Vector2(0, -14.5f));

        // Wire has to run before ui._debugButton is read below, because nothing else here assigns
        // that field.
        UIManager ui = Wire(Add<UIManager>("UIManager"));
        ui._backGrounds = Enumerable.Range(1, 4).Select(i => new Sprite("Background" + i)).ToArray();
        GameSceneLanguageManager language = Wire(Add<GameSceneLanguageManager>("GameSceneLanguageManager"));
        language.m_RuleSprites = Enumerable.Range(1, 7).Select(i => new Sprite("Rule" + i)).ToArray();

        GameManager game = Add<GameManager>("GameManager");
        game._contentManager = content;
        game._mapCreater = map;
        game._uIManager = ui;
        game._shareMessage = Add<ShareMessage>("ShareMessage");
        game._languageManager = language;
        // DebugManager sits on the debug button's own object and is handed that same object to
        // show or hide.
        game._debugManager = ui._debugButton.gameObject.AddComponent<DebugManager>();
        game._debugManager._debugButton = ui._debugButton.gameObject;
        // Body has already added the Collider2D, so the bar gets that collider back rather than a
        // second one.
        game._bar = Body<Collider2D>("Bar", false, new Vector2(0, -11));
        game._ball = ball;
    }

    /// <summary>
    /// The language picker: a toggle prefab with its label, the toggle group and the set button.
    /// </summary>
    private static MLScrollView LanguagePicker(Transform parent, int loadSceneIndex)
    {
        // The toggle prefab is built at the root, not under the view, while the toggle group goes
        // inside ScrollView.
        MLScrollView view = Add<MLScrollView>("MLScrollView", parent);
        view._scrollView = Object("ScrollView", view.transform, true);
        view._customToggleGroup = Add<CustomToggleGroup>("CustomToggleGroup", view._scrollView.transform);
        view._languageTogglePrefab = Add<CustomToggle>("LanguageToggle");
        view._languageTogglePrefab._label = Add<Text>("Label", view._languageTogglePrefab.transform);
        Engine.Prefab(view._languageTogglePrefab.gameObject);
        view._loadSceneIndex = loadSceneIndex;
        Button("OnSetLanguageButtonClick", view.transform, view.OnSetLanguageButtonClick);
        return view;
    }

    private static GameObject Object(string name, Transform parent, bool active)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false the local values are kept. A null parent leaves the object
        // at the root.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        // Each call makes a new active object holding just this component.
        return Object(name, parent, true).AddComponent<T>();
    }

    /// <summary>
    /// A tagged 2D object: collider, body, a sprite named after it, and its script.
    /// </summary>
    private static T Body<T>(string name, bool trigger, Vector2 position) where T : Component, new()
    {
        GameObject go = Object(name, null, true);
        go.tag = name;
        // The position is set in world space, and the object has no parent.
        go.transform.position = position;
        go.AddComponent<Collider2D>().isTrigger = trigger;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        // If T is one of the components added above, the existing one is returned rather than a
        // second being added.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    private static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        // ButtonSE is attached only when Register saw the game build.
        if (_buttonSound)
        {
            button.gameObject.AddComponent<ButtonSE>();
        }
        // A null onClick leaves the button with no listener, for buttons whose behaviour comes
        // from another component.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// A button per public method without parameters, named after it.
    /// </summary>
    private static List<Button> Buttons(MonoBehaviour script)
    {
        // DeclaredOnly leaves out inherited methods, and IsSpecialName drops property and event
        // accessors. Each button is named after its method, placed under the script, and calls
        // that method on the script through reflection.
        return script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(m => m.GetParameters().Length == 0 && !m.IsSpecialName)
            .Select(m => Button(m.Name, script.transform, () => m.Invoke(script, null))).ToList();
    }

    /// <summary>
    /// Gives the script's unassigned UI fields fresh objects named after the fields. A [Header]
    /// group that opens with a GameObject holds the rest of the group (a panel and its buttons).
    /// GameObjects start hidden, button groups excepted.
    /// </summary>
    private static T Wire<T>(T script) where T : MonoBehaviour
    {
        // parent holds the current group's holder. It goes back to the script's object at each
        // [Header] field.
        Transform parent = script.transform;
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // The header is checked before an assigned field is skipped. So a header on an already
            // assigned field still ends the previous group, and the fields after it go under the
            // script.
            bool opensGroup = field.IsDefined(typeof(HeaderAttribute));
            if (opensGroup)
            {
                parent = script.transform;
            }
            if (field.GetValue(script) != null)
            {
                continue;
            }
            Type type = field.FieldType;
            object value = null;
            if (type == typeof(GameObject))
            {
                // Only names containing Group start active. For example, a [Header] GameObject
                // field followed by two Button fields gives a hidden panel under the script that
                // holds both buttons.
                GameObject go = Object(field.Name, parent, field.Name.Contains("Group"));
                parent = opensGroup ? go.transform : parent;
                value = go;
            }
            else if (type == typeof(Sprite))
            {
                value = new Sprite(field.Name);
            }
            else if (type == typeof(Button))
            {
                value = Button(field.Name, parent, null);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                // Any other Component type gets its own active object under the current parent,
                // with the component added through the generic AddComponent.
                value = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(Object(field.Name, parent, true), null);
            }
            // Field types that match no branch, such as arrays, stay null. This is why Game fills
            // its sprite arrays after calling Wire.
            if (value != null)
            {
                field.SetValue(script, value);
            }
        }
        return script;
    }
}
