// The engine's part that its scene and prefab files would do: the game's scenes and prefabs, made in
// code with only the objects, names, components, fields and children that the scripts use. Art is
// blank: clips are a name and a length, renderers draw nothing, labels hold placeholder text.
using System;
using UnityEngine;

/// <summary>
/// Builds every scene and prefab as object trees in code and registers the builders with Host by
/// name. Script fields are wired directly to the objects made here, and commands find those objects
/// by the names given here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Game.Boot names these layers "Car" and "Palya". The team and its capsule get CarLayer, and
    /// every Ground box gets GroundLayer.
    /// </summary>
    public const int CarLayer = 8, GroundLayer = 9;

    // ---------- building blocks ----------
    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so the coordinates are relative to the parent. A
        // null parent leaves a root object.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// One clip per enum name, all with the same length. Enum.GetNames orders the names by the
    /// enum's values.
    /// </summary>
    static AudioClip[] Clips(Type names, float length)
    {
        return Array.ConvertAll(Enum.GetNames(names), n => new AudioClip(n, length));
    }

    /// <summary>
    /// All clips get the same length and wrap mode. Given an endEvent, each clip calls that
    /// function at its last moment. Given null, no event is added.
    /// </summary>
    static Animation Anim(GameObject go, float length, WrapMode wrap, string endEvent, params string[] clips)
    {
        Animation a = Add<Animation>(go);
        foreach (string name in clips)
        {
            AnimationClip clip = new AnimationClip(name, length, wrap);
            if (endEvent != null) clip.AddEvent(new AnimationEvent { time = length, functionName = endEvent });
            a.AddClip(clip, name);
        }
        return a;
    }

    static SpriteText Label(Transform parent, string name, string text, float x = 0, float y = 0)
    {
        SpriteText label = Add<SpriteText>(Obj(name, parent, x, y));
        label.Text = text;
        return label;
    }

    static UIButton Button(Transform parent, string name, float x = 0, float y = 0)
    {
        UIButton b = Add<UIButton>(Obj(name, parent, x, y));
        // Every EZ GUI button here is 100 by 50 and has a renderer.
        b.width = 100;
        b.height = 50;
        Add<MeshRenderer>(b.gameObject);
        return b;
    }

    static PackedSprite Sprite(Transform parent, string name, int states, float x = 0, float y = 0)
    {
        PackedSprite s = Add<PackedSprite>(Obj(name, parent, x, y));
        s.States = new TextureAnim[states];
        // States are named after the sprite plus an index, for example "pS_LoadingText0" to
        // "pS_LoadingText3".
        for (int i = 0; i < states; i++) s.States[i] = new TextureAnim { name = name + i };
        Add<MeshRenderer>(s.gameObject);
        // Every sprite also gets a one-shot half-second "blink" clip.
        Anim(s.gameObject, 0.5f, WrapMode.Once, null, "blink");
        return s;
    }

    // A 3D button of the menus: a box that can be clicked or touched.
    static Btn Btn3D(Transform parent, string name, float x, float y, float z = 0)
    {
        GameObject go = Obj(name, parent, x, y, z);
        // The box collider is what the touch raycast hits.
        Box(go, new Vector3(2f, 1.2f, 0.5f));
        // The renderer is what MainMenu later takes as an ad renderer.
        Add<MeshRenderer>(go);
        return Add<Btn>(go);
    }

    static Camera Cam(string name, Transform parent, bool main, float x, float y, float z)
    {
        GameObject go = Obj(name, parent, x, y, z);
        // The MainCamera tag is what Camera.main and the touch command look for.
        if (main) go.tag = "MainCamera";
        return Add<Camera>(go);
    }

    // A screen's own camera: the listener and the image effects that GfxSettings switches.
    static Camera ScreenCam(string name, float y)
    {
        // Tagged main and placed at z -10, looking toward the objects near z 0.
        Camera cam = Cam(name, null, true, 0, y, -10);
        Add<AudioListener>(cam.gameObject);
        Add<BloomAndLensFlares>(cam.gameObject);
        Add<GlowEffect>(cam.gameObject);
        Add<Vignetting>(cam.gameObject);
        return cam;
    }

    // A menu screen's plain main camera with its listener, and the UI manager its EZ GUI controls need.
    static void MenuScreenBase()
    {
        Add<AudioListener>(Cam("Main Camera", null, true, 0, 0, -10).gameObject);
        Add<UIManager>(Obj("UIManager", null));
    }

    // The orthographic camera that EZ GUI's HUDs are laid out under (half height 384 at 1024x768).
    static Camera GuiCam(Transform parent)
    {
        // It is not tagged main, so touches never raycast through it. Its z of -5000 keeps the
        // HUD, which sits at local z 10, in front of it.
        Camera cam = Cam("GUI Camera", parent, false, 0, 0, -5000);
        cam.orthographic = true;
        // 384 is half of the 768-pixel screen height, so one unit is one pixel and HUD offsets are
        // in pixels.
        cam.orthographicSize = 384;
        Add<GuiManagerExtra>(cam.gameObject);
        return cam;
    }

    static ParticleEmitter Emitter(GameObject go, bool emit)
    {
        ParticleEmitter e = Add<ParticleEmitter>(go);
        e.emit = emit;
        return e;
    }

    // ---------- registration ----------
    public static void Register()
    {
        // Prefabs go first because they set hsInput and sliderSensor, which the HighScores and
        // Options builders copy into script fields.
        RegisterPrefabs();
        Host.RegisterScene("main_menu", MainMenuScene);
        Host.RegisterScene("track", Track);
        Host.RegisterScene("Loading", LoadingScene);
        Host.RegisterScene("HighScores", HighScoresScene);
        Host.RegisterScene("Options", OptionsScene);
        Host.RegisterScene("Credits", CreditsScene);
        Host.RegisterScene("Help", HelpScene);
    }

    /// <summary>
    /// The prefab objects returned at registration. They are null until RegisterPrefabs has run.
    /// </summary>
    static GameObject hsInput, sliderSensor;

    static void RegisterPrefabs()
    {
        Host.RegisterPrefab("MusicPlayer", () =>
        {
            GameObject go = Obj("MusicPlayer", null);
            MusicPlayer mp = Add<MusicPlayer>(go);
            mp.MusicSource = Add<AudioSource>(Obj("Music", go.transform));
            mp.AmbientSource = Add<AudioSource>(Obj("Ambient", go.transform));
            mp.InterfaceSource = Add<AudioSource>(Obj("Interface", go.transform));
            mp.IngameSource = Add<AudioSource>(Obj("Ingame", go.transform));
            // Six music clips in a fixed order: general, credits, then four end clips.
            mp.Musics = new[] { new AudioClip("general", 120), new AudioClip("credits", 90), new AudioClip("end1", 8), new AudioClip("end2", 8), new AudioClip("end3", 8), new AudioClip("end4", 8) };
            mp.AmbientSounds = Clips(typeof(Ambients), 30);
            mp.InterfaceSounds = Clips(typeof(GUISounds), 0.3f);
            mp.IngameSounds = Clips(typeof(EffectSounds), 1);
            mp.Ingame1DSounds = Clips(typeof(Sounds1D), 1);
            return go;
        });
        // Every gift gets a particle child that starts without emitting.
        Pickup<Gift>("_gift_placed", gift => gift.particleObject = Emitter(Obj("GiftParticles", gift.transform), false).gameObject);
        Pickup<Cookie>("_cookie");
        Pickup<Carrot>("_carrot");
        Pickup<Horseshoe>("_horseshoe");
        Host.RegisterPrefab("_chimney", () =>
        {
            GameObject go = Obj("_chimney", null);
            Box(go, new Vector3(6, 8, 6), true);
            // The chimney is a 6 by 8 by 6 trigger, and its Lights emitter 4 units up emits from
            // the start.
            Add<Chimney>(go).lights = Emitter(Obj("Lights", go.transform, 0, 4, 0), true).gameObject;
            return go;
        });
        hsInput = Host.RegisterPrefab("HsInput", () =>
        {
            GameObject go = Obj("HsInput", null);
            HsInput input = Add<HsInput>(go);
            input.btn_Ok = Btn3D(go.transform, "btn_Ok", 0, -1.5f);
            input.tF_Name = Add<UITextField>(Obj("tF_Name", go.transform));
            input.tF_Name.spriteText = Label(input.tF_Name.transform, "lbl_Name", "");
            input.btn_InputEater = Button(go.transform, "btn_InputEater");
            return go;
        });
        sliderSensor = Host.RegisterPrefab("SliderSensor", () =>
        {
            GameObject go = Obj("SliderSensor", null);
            // The sensor button is on the same object as the script.
            Add<SliderSensor>(go).btn_Sensor = Add<UIButton>(go);
            return go;
        });
    }

    /// <summary>
    /// Each pickup is a 1.5-unit trigger cube with a Trigger script and then T. The optional more
    /// step runs on the new component each time the prefab is built.
    /// </summary>
    static void Pickup<T>(string name, Action<T> more = null) where T : Component
    {
        Host.RegisterPrefab(name, () =>
        {
            GameObject go = Obj(name, null);
            Box(go, new Vector3(1.5f, 1.5f, 1.5f), true);
            Add<Trigger>(go);
            T pickup = Add<T>(go);
            if (more != null) more(pickup);
            return go;
        });
    }

    // ---------- scene 0: the main menu ----------
    // The main camera looks down +z at the 3D buttons; a touch at a screen point hits what is there.
    static void MainMenuScene()
    {
        // Sits at y 1 and z -10 and looks along +z at the buttons at z 0. So a touch over a
        // button's screen spot hits its box.
        Camera main = ScreenCam("Main Camera", 1);
        Add<MainCam>(main.gameObject);
        // Four one-shot 1.5-second moves, each calling AnimFinshed at its end, plus a looping
        // 4-second idle added next.
        Anim(main.gameObject, 1.5f, WrapMode.Once, "AnimFinshed", "cam_move_start", "cam_move_1", "cam_move_2", "cam_move_3");
        Anim(main.gameObject, 4f, WrapMode.Loop, null, "cam_idle");

        GameObject root = Obj("MainMenu", null);
        MainMenu menu = Add<MainMenu>(root);
        menu.mainCam = main;
        menu.btn3D_Start = Btn3D(root.transform, "btn3D_Start", 0, 2);
        // The field is spelled btn3D_HighScroes, but the object is named btn3D_HighScores, and
        // commands use the object name.
        menu.btn3D_HighScroes = Btn3D(root.transform, "btn3D_HighScores", -3, 0);
        menu.btn3D_Options = Btn3D(root.transform, "btn3D_Options", 0, 0);
        menu.btn3D_Credits = Btn3D(root.transform, "btn3D_Credits", 3, 0);
        menu.btn3D_Ad1 = Btn3D(root.transform, "btn3D_Ad1", -3, -2);
        menu.btn3D_Ad2 = Btn3D(root.transform, "btn3D_Ad2", 0, -2);
        menu.btn3D_Ad3 = Btn3D(root.transform, "btn3D_Ad3", 3, -2);
        menu.btn3D_donate = Btn3D(root.transform, "btn3D_donate", 0, -4);
        Add<AdPlaceholderOne>(menu.btn3D_Ad1.gameObject);
        Add<AdPlaceholderTwo>(menu.btn3D_Ad2.gameObject);
        Add<AdPlaceholderThree>(menu.btn3D_Ad3.gameObject);
        // These are the MeshRenderers that Btn3D gave the three ad buttons.
        menu.AdRenderer1 = menu.btn3D_Ad1.renderer;
        menu.AdRenderer2 = menu.btn3D_Ad2.renderer;
        menu.AdRenderer3 = menu.btn3D_Ad3.renderer;
        menu.pS_Fade = Sprite(root.transform, "pS_Fade", 1, 0, 0);
        menu.helper = Obj("helper", root.transform);
        // Both planes sit 5 units below, at depths 5 and 15.
        menu.plane1 = Obj("plane1", root.transform, 0, -5, 5);
        menu.plane2 = Obj("plane2", root.transform, 0, -5, 15);
        GameObject snow = Obj("snow", root.transform, 0, 8, 0);
        // The snow emits from the start, with a renderer and a world collider on the same object.
        Emitter(snow, true);
        menu.snow = Add<ParticleRenderer>(snow);
        Add<WorldParticleCollider>(snow);
        menu.UIManager = Add<UIManager>(Obj("UIManager", null));

        // The snow globe, tilted snow and a snowflake of the menu's scenery.
        GameObject globe = Obj("SnowGlobe", root.transform, 5, 3, 2);
        Add<MeshFilter>(globe);
        Add<MeshRenderer>(globe);
        Add<HoParticle>(globe);
        GameObject tilted = Obj("TiltSnow", root.transform, -5, 3, 2);
        // A single burst of 20 particles. The emitter is otherwise off.
        Emitter(tilted, false).Emit(20);
        Add<MyParticleAnim>(tilted);
        GameObject flake = Obj("Snowflake", root.transform, -6, 5, 2);
        Anim(flake, 2f, WrapMode.Loop, null, "snowflake");
        Add<randomanimstart>(flake);

        Camera gui = GuiCam(null);
        // As a child of the GUI camera, the HUD is tested by OffScreen, and Look counts it at
        // depth 1.
        MainMenuHud hud = Add<MainMenuHud>(Obj("MainMenuHud", gui.transform, 0, 0, 10));
        hud.mainMenu = menu;
        hud.MainCamScript = main;
        hud.GuiCamScript = gui;
        hud.fullscreen = FullscreenButtons(hud.transform);
        hud.mute = MuteButtons(hud.transform);
    }

    static Fullscreen FullscreenButtons(Transform parent)
    {
        Fullscreen f = Add<Fullscreen>(Obj("Fullscreen", parent));
        f.button = Button(f.transform, "btn_Fullscreen");
        Anim(f.button.gameObject, 1f, WrapMode.Loop, null, "pulse");
        // At x -10000 this button lies far past the -512 edge, so Look reports it hidden.
        f.buttonFromFull = Button(f.transform, "btn_FromFull", -10000);
        return f;
    }

    static Mute MuteButtons(Transform parent)
    {
        Mute m = Add<Mute>(Obj("Mute", parent));
        m.btnOn = Button(m.transform, "btn_SoundOn");
        m.btnOff = Button(m.transform, "btn_SoundOff");
        return m;
    }

    // ---------- scene 2: loading ----------
    static void LoadingScene()
    {
        GameObject root = Obj("Loading", null);
        Loading loading = Add<Loading>(root);
        loading.parent = root;
        // The loading camera is orthographic and is not tagged main.
        Camera cam = Cam("Loading Camera", root.transform, false, 0, 0, -10);
        cam.orthographic = true;
        loading.pS_LoadingText = Sprite(root.transform, "pS_LoadingText", 4);
    }

    // ---------- scene 3: high scores ----------
    static void HighScoresScene()
    {
        MenuScreenBase();
        GameObject root = Obj("HighScores", null);
        HighScores hs = Add<HighScores>(root);
        hs.pHsInput = hsInput;
        hs.aScoreLines = new ScoreLine[10];
        for (int i = 0; i < 10; i++)
        {
            ScoreLine line = Add<ScoreLine>(Obj("ScoreLine" + i, root.transform, 0, 4 - i * 0.8f));
            line.lbl_Name = Label(line.transform, "lbl_Name" + i, "", -2);
            line.lbl_Score = Label(line.transform, "lbl_Score" + i, "", 2);
            hs.aScoreLines[i] = line;
        }
    }

    // ---------- scene 4: options ----------
    static void OptionsScene()
    {
        MenuScreenBase();
        GameObject root = Obj("Options", null);
        Options options = Add<Options>(root);
        options.btn_Apply = Btn3D(root.transform, "btn_Apply", 2, -3);
        options.btn_Back = Btn3D(root.transform, "btn_Back", -2, -3);
        options.btn_Music = Btn3D(root.transform, "btn_Music", 4, 2);
        options.btn_Sound = Btn3D(root.transform, "btn_Sound", 4, 0);
        // Three sliders at y 2, 0 and -2.
        options.music = Slider(root.transform, "music", 2);
        options.effects = Slider(root.transform, "effects", 0);
        options.graphics = Slider(root.transform, "graphics", -2);
    }

    static SliderOption Slider(Transform parent, string name, float y)
    {
        SliderOption option = Add<SliderOption>(Obj(name, parent, 0, y));
        option.slider = Add<UISlider>(Obj("slider", option.transform));
        // Each slider is 400 by 40. Its label is named "lbl_" plus the option, for example
        // "lbl_music", and shows the option's name.
        option.slider.width = 400;
        option.slider.height = 40;
        option.lbl_OptionName = Label(option.transform, "lbl_" + name, name, -3);
        // Each option gets the same SliderSensor prefab object.
        option.pSliderSensor = sliderSensor;
        return option;
    }

    // ---------- scene 5: credits ----------
    static void CreditsScene()
    {
        Camera cam = ScreenCam("Credits Camera", 0);
        // Placed 10 units in front of the credits camera. The roll is a single 60-second clip.
        Credits credits = Add<Credits>(Obj("Credits", cam.transform, 0, 0, 10));
        credits.creditAnim = Anim(Obj("CreditRoll", credits.transform), 60f, WrapMode.Once, null, "credits");
    }

    // ---------- scene 6: help ----------
    static void HelpScene()
    {
        MenuScreenBase();
        Help help = Add<Help>(Obj("Help", null));
        help.lbl_Help = Label(help.transform, "lbl_Help", "help");
        help.btn_Back = Button(help.transform, "btn_Back");
    }

    // ---------- scene 1: the track ----------
    // Flat snow with an ice patch to the east and a wooden deck to the west, 130 gift points in a grid
    // north of the start, six chimneys around. The team starts at the origin facing +z (north).
    static void Track()
    {
        // The snow box is 1 thick and centred at y -0.5, so its top is at y 0. Ice and wood are
        // 0.04 thick and centred at 0, 20 by 20, at x +40 and x -40.
        Ground("Ground", 0, -0.5f, 0, new Vector3(600, 1, 600), GroundData.GroundTypes.snow);
        Ground("Ice", 40, 0, 0, new Vector3(20, 0.04f, 20), GroundData.GroundTypes.ice);
        Ground("Wood", -40, 0, 0, new Vector3(20, 0.04f, 20), GroundData.GroundTypes.wood);

        GameObject giftPoints = Obj("Gift_points", null);
        // The column i % 13 gives x = (col - 6) * 12, from -72 to 72. The row i / 13 gives z from
        // 20 to 128. For example, i = 27 is column 1, row 2, so x -60 and z 44.
        for (int i = 0; i < 130; i++) Obj("gp" + i, giftPoints.transform, (i % 13 - 6) * 12, 0.5f, 20 + (i / 13) * 12);
        GameObject chimneyPoints = Obj("Chimney_points", null);
        // Pairs of x and z, twelve numbers for six points: cp0 at (-60, 150) through cp5 at (0,
        // 200).
        float[] cp = { -60, 150, 60, 150, -60, -60, 60, -60, 0, -100, 0, 200 };
        for (int i = 0; i < cp.Length; i += 2) Obj("cp" + i / 2, chimneyPoints.transform, cp[i], 0, cp[i + 1]);
        GameObject rescuePoints = Obj("Rescue_points", null);
        Obj("rp0", rescuePoints.transform, 0, 1, 0);
        Obj("rp1", rescuePoints.transform, 50, 1, 50);
        Obj("rp2", rescuePoints.transform, -50, 1, 50);
        GameObject noPhys = Obj("NoPhysGifts", null);
        // Seven inactive objects 10 units below the ground. Being inactive, Find and Look skip
        // them.
        for (int i = 0; i < 7; i++) Obj("npg" + i, noPhys.transform, 0, -10, 0).active = false;

        // HUD first: the team's controls live in it.
        Camera gui = GuiCam(null);
        IngameHud hud = Hud(gui.transform);

        // The team root sits 0.1 up, on CarLayer, with a 100 mass body.
        GameObject team = Obj("Szarvasok", null, 0, 0.1f, 0);
        team.layer = CarLayer;
        Rigidbody body = Add<Rigidbody>(team);
        body.mass = 100;
        // The body's box reaches back from the team's origin to the sledge, its bottom 0.1 below it.
        BoxCollider teamBox = Add<BoxCollider>(team);
        // The box spans local z from -2 to 0, and its bottom is at world y 0, on the snow's top.
        teamBox.center = new Vector3(0, 0, -1);
        teamBox.size = new Vector3(1.5f, 0.2f, 2);
        DeerControl deers = Add<DeerControl>(team);
        Add<Rescue>(team);
        deers.MobileControl = hud.controls;
        // The child points lie along -z behind the team: RodPivot at -2, RotationPoint at -3,
        // vonohorog at -4 and FollowPoint at -5.
        Transform camPivot = Obj("CamPivot", team.transform, 0, 2, 0).transform;
        Obj("RodPivot", team.transform, 0, 1, -2);
        Obj("vonohorog", team.transform, 0, 1, -4);
        Transform followPoint = Obj("FollowPoint", team.transform, 0, 0, -5).transform;
        deers.rotationPoint = Obj("RotationPoint", team.transform, 0, 0, -3).transform;
        deers.speedParticles = new[] { Emitter(Obj("SpeedParticles", team.transform, 0, 0, 1), false) };
        deers.deers = new Szarvas[4];
        for (int i = 0; i < 4; i++)
        {
            // Deer stand in two pairs: 0 and 1 at z 2, 2 and 3 at z 4, with x at -0.8 for even i
            // and 0.8 for odd i.
            GameObject deer = Obj("Deer" + i, team.transform, i % 2 == 0 ? -0.8f : 0.8f, 0, 2 + (i / 2) * 2);
            deers.deers[i] = Add<Szarvas>(deer);
            Anim(Obj("_deer", deer.transform), 1f, WrapMode.Loop, null, "a_idleA", "a_idleB", "a_walk", "a_run");
            // Harnesses are children of the team, not of the deer. Each one's Target is a point on
            // its own deer.
            Bone bone = Add<Bone>(Obj("Harness" + i, team.transform));
            bone.Target = Obj("HarnessTarget", deer.transform, 0, 0.8f, -0.5f).transform;
        }
        SledgeSounds sounds = Add<SledgeSounds>(Obj("Sounds", team.transform));
        sounds.pataHo = new AudioClip("pata_ho", 2); sounds.pataJeg = new AudioClip("pata_jeg", 2); sounds.pataFa = new AudioClip("pata_fa", 2);
        sounds.szanHo = new AudioClip("szan_ho", 2); sounds.szanJeg = new AudioClip("szan_jeg", 2); sounds.slip = new AudioClip("slip", 1);
        // Three looping sources, Loop1 to Loop3, under Sounds.
        for (int i = 1; i <= 3; i++) Add<AudioSource>(Obj("Loop" + i, sounds.transform));
        // Wheels sit at x ±0.7 and z -4 and -6.
        for (int i = 0; i < 4; i++) Add<SledgeWheel>(Obj("Wheel" + i, team.transform, i % 2 == 0 ? -0.7f : 0.7f, 0.1f, -4 - (i / 2) * 2));
        GameObject capsule = Obj("BigColliderCapsule", team.transform, 0, 0.5f, -5);
        capsule.layer = CarLayer;
        // A trigger capsule of radius 1.5 and height 4 at z -5, also on CarLayer.
        CapsuleCollider santaTrigger = Add<CapsuleCollider>(capsule);
        santaTrigger.isTrigger = true;
        santaTrigger.radius = 1.5f;
        santaTrigger.height = 4;
        Obj("PointerStartPos", team.transform, 0, 3, -5);

        // The sledge is its own root at z -5, where FollowPoint starts. It and the team refer to
        // each other through the two fields set below.
        GameObject sledgeGo = Obj("Szanko", null, 0, 0.1f, -5);
        SledgeEngine sledge = Add<SledgeEngine>(sledgeGo);
        sledge.pullingPoint = Obj("PullingPoint", sledgeGo.transform, 0, 0, 1).transform;
        sledge.followPoint = followPoint;
        sledge.deers = deers;
        deers.sledge = sledge;
        Santa santa = Add<Santa>(Obj("Santa", sledgeGo.transform, 0, 1, 0));
        santa.spine = Obj("spine", santa.transform, 0, 0.5f, 0).transform;
        santa.head = Obj("head", santa.spine, 0, 0.5f, 0).transform;
        // Ten points behind Santa: x alternates -0.3 and 0.3, and z steps by 0.5 every two points,
        // from 0 to -2.
        for (int i = 0; i < 10; i++) Obj("gib_" + i, sledgeGo.transform, (i % 2) * 0.6f - 0.3f, 0.6f, -0.5f * (i / 2));

        // y 2.1 is the team's 0.1 plus CamPivot's 2, so the rig starts at its target. The rig's
        // body has no gravity.
        GameObject rig = Obj("SledgeCamRig", null, 0, 2.1f, 0);
        Rigidbody rigBody = Add<Rigidbody>(rig);
        rigBody.useGravity = false;
        rigBody.angularDrag = 5;
        SledgeCam sledgeCam = Add<SledgeCam>(rig);
        sledgeCam.target = camPivot;
        sledgeCam.cam = Cam("Sledge Camera", rig.transform, true, 0, 3, -10);
        // This camera is tagged main, but its listener starts disabled.
        Add<AudioListener>(sledgeCam.cam.gameObject).enabled = false;
        GameObject snowFall = Obj("SnowFall", rig.transform, 0, 10, 0);
        // Starts without emitting, with a world velocity of 2 downward.
        Emitter(snowFall, false).worldVelocity = new Vector3(0, -2, 0);
        Add<SnowFall>(snowFall);

        // A second camera tagged main in this scene, with three one-shot 3-second clips.
        Camera start = Cam("Start Camera", null, true, 30, 20, -30);
        Anim(start.gameObject, 3f, WrapMode.Once, null, "startcam1", "startcam2", "startcam3");
        Obj("StartCamView", start.transform);

        GameObject arrow = Obj("Magic_Arrow", null, 0, 3, 0);
        GPS gps = Add<GPS>(arrow);
        gps.feriDust = Emitter(Obj("feriDust", arrow.transform), true);
        // The script starts disabled, while its feriDust emitter already emits.
        gps.enabled = false;

        // Base shares the same Controls as the team.
        Add<Base>(Obj("Base", null)).MobileControl = hud.controls;

        // team's first BoxCollider is teamBox, so the fence ignores the team's body box.
        Scenery(team.GetComponent<BoxCollider>());
    }

    static void Ground(string name, float x, float y, float z, Vector3 size, GroundData.GroundTypes type)
    {
        // Each ground is a root on GroundLayer with a solid box and a GroundData of the given
        // type.
        GameObject go = Obj(name, null, x, y, z);
        go.layer = GroundLayer;
        Box(go, size);
        Add<GroundData>(go).GroundType = type;
    }

    // Houses switching shaders by distance, a crate that sounds when hit, a sleeping sled, fence
    // posts the team passes through, a snow burst and the editor's scene settings.
    static void Scenery(Collider team)
    {
        GameObject house = Obj("House", null, -60, 0, 150);
        LODUpdater lod = Add<LODUpdater>(house);
        // Both shaders are looked up by name.
        lod.HQShader = Shader.Find("Bumped Diffuse");
        lod.LQShader = Shader.Find("Diffuse");
        Add<MeshRenderer>(Obj("Walls", house.transform));
        Add<MeshRenderer>(Obj("Roof", house.transform, 0, 4, 0));

        GameObject crate = Obj("Crate", null, 0, 0.5f, -30);
        Box(crate, Vector3.one);
        // The crate is a solid 1-unit cube with two half-second hit clips.
        Add<HitSound>(crate).clips = new[] { new AudioClip("hit_wood1", 0.5f), new AudioClip("hit_wood2", 0.5f) };

        GameObject sled = Obj("OldSled", null, 10, 0.6f, -10);
        Add<SleepingRigidbody>(sled);
        Box(sled, Vector3.one);
        Add<MeshRenderer>(sled);

        GameObject fence = Obj("Fence", null, -20, 0, 0);
        // Three 0.3-wide posts, 3 apart along z.
        for (int i = 0; i < 3; i++) Box(Obj("post" + i, fence.transform, 0, 0.5f, i * 3), new Vector3(0.3f, 1, 0.3f));
        Add<IgnoreCollision>(fence).toIgnore = team;

        Add<Hogomb>(Emitter(Obj("Hogomb", null, 0, 0, 60), true).gameObject);

        SceneCustomizer customizer = Add<SceneCustomizer>(Obj("SceneCustomizer", null));
        customizer.ObjectsToHide = new[] { Obj("Decoration", null, 5, 0, 5) };
        // The material comes from the sled's renderer added above.
        customizer.MaterialsToModify = new[] { sled.renderer.material };
        customizer.ShadersToMaterials = new[] { Shader.Find("Mobile/Diffuse") };
    }

    /// <summary>
    /// indexAndName alternates an int index and a string name. Any other pairing throws
    /// InvalidCastException. Type 0 hints sit at x 0, others at x 270.
    /// </summary>
    static GameObject Hints(Transform parent, string name, int type, params object[] indexAndName)
    {
        GameObject group = Obj(name, parent);
        for (int i = 0; i < indexAndName.Length; i += 2)
        {
            Hint hint = Add<Hint>(Obj((string)indexAndName[i + 1], group.transform, type == 0 ? 0 : 270));
            hint.type = type;
            hint.index = (int)indexAndName[i];
            // The panel's art sits off its anchor, so a resting hint is out of view.
            Label(hint.transform, "lbl_" + hint.name, hint.name, type == 0 ? 0 : -500, -300);
        }
        return group;
    }

    static IngameHud Hud(Transform gui)
    {
        IngameHud hud = Add<IngameHud>(Obj("IngameScreen", gui, 0, 0, 10));
        Transform t = hud.transform;

        hud.giftCounter = Add<GiftCounter>(Obj("GiftCounter", t));
        hud.giftCounter.aPlane_Gifts = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Ten planes from x -270 to 270 in steps of 60, each scaled to 80 by 80.
            hud.giftCounter.aPlane_Gifts[i] = Obj("gift" + i, hud.giftCounter.transform, (i - 4.5f) * 60, 0);
            hud.giftCounter.aPlane_Gifts[i].transform.localScale = new Vector3(80, 80, 1);
            Add<MeshRenderer>(hud.giftCounter.aPlane_Gifts[i]);
        }

        hud.score = Add<Score>(Obj("Score", t));
        hud.score.lbl_Score = Label(hud.score.transform, "lbl_Score", "");

        hud.topRight = Obj("TopRight", t);
        hud.upperLeft = Obj("UpperLeft", t);
        // Progress hangs off TopRight at (-150, -50).
        hud.progress = Add<Progress>(Obj("Progress", hud.topRight.transform, -150, -50));
        hud.progress.lbl_Progress = Label(hud.progress.transform, "lbl_Progress", "");
        hud.progress.panel_Gifts = Obj("panel_Gifts", hud.progress.transform);
        // The gifts panel is scaled to 256 by 64.
        hud.progress.panel_Gifts.transform.localScale = new Vector3(256, 64, 1);
        GiftHouse giftHouse = Add<GiftHouse>(Obj("GiftHouse", hud.progress.transform, -100, 0));
        giftHouse.pS_GiftHouse = Sprite(giftHouse.transform, "pS_GiftHouse", 2);
        EscImitator esc = Add<EscImitator>(Obj("EscImitator", hud.topRight.transform, -50, -120));
        esc.btn_Esc = Button(esc.transform, "btn_Esc");

        hud.faithStuff = Add<FaithStuff>(Obj("FaithStuff", t));
        hud.faithStuff.pBar_Faith = Add<UIProgressBar>(Obj("pBar_Faith", hud.faithStuff.transform, 40, 0));
        // The bar stands turned a quarter turn: its own up points to the screen's left, where it hides.
        hud.faithStuff.pBar_Faith.transform.localRotation = Quaternion.Euler(0, 0, 90);
        hud.faithStuff.bow = Obj("bow", hud.faithStuff.pBar_Faith.transform).transform;
        hud.faithStuff.emitter = Emitter(Obj("FaithParticles", hud.faithStuff.transform), false);

        hud.controls = Add<Controls>(Obj("Controls", t));
        // All three controls lie inside the ±512 by ±384 view: accelerate and throw on the right,
        // brake on the left.
        hud.controls.btn_Accelerate = Button(hud.controls.transform, "btn_Accelerate", 400, -300);
        hud.controls.btn_Brake = Button(hud.controls.transform, "btn_Brake", -400, -300);
        hud.controls.btn_Throw = Button(hud.controls.transform, "btn_Throw", 400, -150);

        hud.powerups = Add<Powerups>(Obj("Powerups", t));
        string[] powerupNames = { "horseshoe", "cake", "carrot" };
        Powerup[] powerups = new Powerup[3];
        for (int i = 0; i < 3; i++)
        {
            // Powerups stand at x -60 and y 100, 0 and -100, in the order horseshoe, cake, carrot,
            // and are assigned in that order.
            powerups[i] = Add<Powerup>(Obj(powerupNames[i], hud.powerups.transform, -60, 100 - i * 100));
            powerups[i].pBar_TimeLeft = Add<UIProgressBar>(Obj("pBar_" + powerupNames[i], powerups[i].transform));
        }
        hud.powerups.horseshoe = powerups[0];
        hud.powerups.cake = powerups[1];
        hud.powerups.carrot = powerups[2];

        // At y 10000 this is far past the 384 half height, so Look lists it hidden until it is
        // moved.
        hud.endgame = Add<Endgame>(Obj("Endgame", t, 0, 10000));
        hud.endgame.lbl_Score = Label(hud.endgame.transform, "lbl_EndScore", "");
        hud.endgame.pS_YourScore = Sprite(hud.endgame.transform, "pS_YourScore", 1, 0, 60);
        hud.endgame.pS_PressEnter = Sprite(hud.endgame.transform, "pS_PressEnter", 1, 0, -60);

        // Slot 2 is the web player's arrow-keys tip; on mobile the index -1 hint takes its place.
        hud.gameplayHints = Hints(t, "GameplayHints", 0, 0, "followSpark", 1, "deliverGift", 2, "useArrows", -1, "tiltToSteer", 3, "hurry", 4, "throwGift");
        hud.powerupHints = Hints(t, "PowerupHints", 1, 5, "doubleScore", 6, "fasterSledge", 7, "betterHandling");

        // The track HUD gets its own fullscreen and mute buttons, built as on the main menu.
        hud.fullscreen = FullscreenButtons(t);
        hud.mute = MuteButtons(t);
        return hud;
    }
}
