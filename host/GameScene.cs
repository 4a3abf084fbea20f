// The Unity player's part: resets the engine, registers the Resources the game loads, runs the [RuntimeInitializeOnLoadMethod]s and builds the stage scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// Layer indices that Start names and that platforms, thorns and the jumper use. StageCount
    /// stages are built and registered as Stages/Stage000m to Stages/Stage003m, and the last one
    /// (index 3) gets save index -10 and the GamePass.
    /// </summary>
    public const int GroundLayer = 8, EnemyLayer = 9, EnemyVoidLayer = 10, PlayerLayer = 11, StageCount = 4;
    /// <summary>
    /// Top-level scene objects, created inactive by Root and all activated at the end of
    /// BuildScene. Find searches them for objects that GameObject.Find does not return. Start
    /// clears the list before each build.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Order matters. The engine and the host's statics (roots, input, played audio, quit flag) are
    /// reset first, so a second Start begins fresh, as the per-platform test loop needs. Layer
    /// names are set before any object takes a layer. Resources and prefabs are built between
    /// BeginAsset and EndAsset, and scene objects only after that. BeforeSceneLoad initializers run
    /// once the Resources exist but before the scene is built, and AfterSceneLoad ones run once
    /// every root is active.
    /// </summary>
    public static void Start(string prefsPath, RuntimePlatform platform = RuntimePlatform.Android)
    {
        EngineHost.Reset();
        roots.Clear();
        Input.Reset();
        AudioSource.played.Clear();
        Application.quitRequested = false;
        Application.platform = platform;
        // Portrait 1080 by 1920, with a safe area covering the whole screen, so there is no notch
        // inset.
        Screen.SetResolution(1080, 1920);
        Screen.safeArea = new Rect(0, 0, 1080, 1920);
        PlayerPrefs.path = prefsPath;
        LayerMask.SetLayerName(GroundLayer, "Ground");
        LayerMask.SetLayerName(EnemyLayer, "Enemy");
        LayerMask.SetLayerName(EnemyVoidLayer, "EnemyVoid");
        LayerMask.SetLayerName(PlayerLayer, "Player");
        EngineHost.BeginAsset();
        RegisterResources();
        var jumper = Jumper();
        var deathEffect = Go("DeathEffect");
        deathEffect.AddComponent<ParticleSystem>();
        Sprite(deathEffect, "death");
        // Bean effect prefabs, in the order BuildScene hands them to prefab1, prefab2 and prefab3.
        // Each name is also its sprite name, the same names Bean draws through
        // BeanType.ToString().
        var beans = new[] { "Copper", "Sliver", "Gold" }.Select(n => { var g = Go(n); Sprite(g, n); return g.transform; }).ToArray();
        // Eleven dialog box prefabs: DialogBox1 to DialogBox7, then DialogBox42, 52, 62 and 72.
        // BuildScene assigns them by index, so boxes[7] is DialogBox42, and inserting a length
        // here shifts every later assignment.
        var boxes = new[] { 1, 2, 3, 4, 5, 6, 7, 42, 52, 62, 72 }.Select(DialogBox).ToArray();
        EngineHost.EndAsset();
        RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
        BuildScene(jumper, deathEffect, beans, boxes);
        RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
    }

    // A scene object by name, also an inactive one (a button holds its target whatever its state).
    public static GameObject Find(string name)
    {
        // GameObject.Find is asked first. If it gives null, each root is searched in creation
        // order and the first match wins, skipping roots that compare equal to null.
        var g = GameObject.Find(name);
        if (g != null)
            return g;
        foreach (var r in roots)
            if (r != null && (g = Find(r.transform, name)) != null)
                return g;
        return null;
    }

    /// <summary>
    /// Pre-order search: a node is checked before its children, and the children in index order.
    /// With duplicate names, the first one along the earliest branch is returned.
    /// </summary>
    static GameObject Find(Transform t, string name)
    {
        if (t.name == name)
            return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            var g = Find(t.GetChild(i), name);
            if (g != null)
                return g;
        }
        return null;
    }

    /// <summary>
    /// Scans every type in StageDirector's assembly, covering static methods of any visibility, and
    /// invokes those whose attribute has this loadType. They are invoked with no arguments, so they
    /// must be parameterless. Without FlattenHierarchy each static method is found only on its
    /// declaring type, so none runs twice. Their order follows reflection order, which .NET does
    /// not guarantee.
    /// </summary>
    static void RunInitializers(RuntimeInitializeLoadType when)
    {
        foreach (var t in typeof(StageDirector).Assembly.GetTypes())
            foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is { } a && a.loadType == when)
                    m.Invoke(null, null);
    }

    /// <summary>
    /// SetParent with false keeps local values, and localPosition is set after parenting. So x and
    /// y are relative to the parent (world values when there is none), and z is always 0.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null)
            g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Inactive until BuildScene's last loop, so every root is activated only after all of its
    /// fields have been wired.
    /// </summary>
    static GameObject Root(string name)
    {
        var g = Go(name, active: false);
        roots.Add(g);
        return g;
    }

    /// <summary>
    /// Each call builds a new Sprite from the name, so no two renderers share a Sprite instance.
    /// </summary>
    static SpriteRenderer Sprite(GameObject g, string sprite)
    {
        var sr = g.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite(sprite);
        return sr;
    }

    static Text Label(Transform parent, string name, string text = "")
    {
        var t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// oy moves the collider up from the object's origin. For example, the SavePoint's 10 by 1
    /// trigger with oy 2.5 covers 2 to 3 m above the SavePoint.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false, float oy = 0)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        c.offset = new Vector2(0, oy);
        return c;
    }

    static AudioClip Clip(string name) { return new AudioClip(name); }

    /// <summary>
    /// Prefabs loaded by path: the PlayerDataManager with fresh-game data (5 hp, 2 stars, no beans,
    /// stage index -1, touch pad on, music and sfx off), the hidden transparent FullScreenMask, a
    /// start stage, and StageCount numbered stages.
    /// </summary>
    static void RegisterResources()
    {
        var pdm = Go("PlayerDataManager").AddComponent<PlayerDataManager>();
        pdm.playerData = new PlayerData
        {
            currentStageIndex = -1, useTouchPad = true, hpCount = 5, starCount = 2, saveIndex = 0,
            levelStr = "", musicToggle = false, sfxToggle = false, beanIDs = new List<string>()
        };
        Resources.Register("GlobalInitialize/PlayerDataManager", pdm.gameObject);
        var mask = Go("FullScreenMask").AddComponent<FullScreenMask>();
        mask.image = Go("Image", mask.transform).AddComponent<Image>();
        mask.image.color = new Color(0, 0, 0, 0);
        mask.image.enabled = false;
        Resources.Register("GlobalInitialize/FullScreenMask", mask.gameObject);
        // The index -1 formatted as {i:000} gives -001, so this name fits the Stages/Stage{i:000}m
        // pattern one step below Stage000m, matching the default currentStageIndex of -1. The
        // stage holds a 12 m ground at y -1 and a bare SavePoint with no behaviour or collider.
        var start = Go("Stage-001m");
        Platform(start.transform, "Ground", 0, -1, 12, 1);
        Go("SavePoint", start.transform, 0, -0.1f);
        Resources.Register("Stages/Stage-001m", start);
        for (int i = 0; i < StageCount; i++)
            Resources.Register($"Stages/Stage{i:000}m", Stage(i));
    }

    /// <summary>
    /// Placed on the Ground layer, which is in the jumper's ground and foot masks. h defaults to
    /// 0.4 m.
    /// </summary>
    static GameObject Platform(Transform stage, string name, float x, float y, float w, float h = 0.4f)
    {
        var g = Go(name, stage, x, y);
        g.layer = GroundLayer;
        Box(g, w, h);
        Sprite(g, "platform");
        return g;
    }

    // A stage is 10 m tall: its origin is the SavePoint of the stage below, then a zigzag of steps 2.5 m apart up to its own SavePoint.
    static GameObject Stage(int index)
    {
        var s = Go($"Stage{index:000}m");
        var st = s.transform;
        s.AddComponent<StageBhr>().stageName = "Level " + (index + 1);
        // k from 0 to 3 gives Ground1 to Ground4 at x -2.2, 2.2, -2.2, 2.2 and y 1.9, 4.4, 6.9,
        // 9.4, each 3 m wide.
        for (int k = 0; k < 4; k++)
            Platform(st, "Ground" + (k + 1), k % 2 == 0 ? -2.2f : 2.2f, 1.9f + 2.5f * k, 3);
        // Only stage index 1 (Level 2). Its Ground2 at (2.2, 4.4) becomes a cloud platform that
        // reuses the collider and renderer Platform already added. st.Find depends on the name
        // Ground2 given by the loop above.
        if (index == 1)
        {
            var p2 = st.Find("Ground2").gameObject;
            p2.tag = "PlatformCloud";
            var cloud = p2.AddComponent<PlatformCloudBhr>();
            cloud.selfCollider = p2.GetComponent<Collider2D>();
            cloud.sr = p2.GetComponent<SpriteRenderer>();
            cloud.respawnTime = 3;
        }
        // At Ground3's height (6.9) but at x 4.8, to the right of the steps. Its layer equals the
        // jumper's enemyLayer.
        var thorn = Go("Thorn", st, 4.8f, 6.9f);
        thorn.layer = EnemyLayer;
        thorn.AddComponent<ThornBhr>();
        Box(thorn, 0.6f, 0.6f);
        Sprite(thorn, "thorn");
        // Each bean sits 1.7 m above a step: Bean1 over Ground1, Bean2 over Ground2, GoldBean over
        // Ground3. Only the copper bean has an empty id. The others get per-stage ids, for example
        // sliver001 and gold001 for index 1.
        Bean(st, "Bean1", -2.2f, 3.6f, 1, 1, BeanType.Copper, "");
        Bean(st, "Bean2", 2.2f, 6.1f, 2, 1, BeanType.Sliver, $"sliver{index:000}");
        Bean(st, "GoldBean", -2.2f, 8.6f, 5, 3, BeanType.Gold, $"gold{index:000}");
        // The SavePoint is 0.6 m above Ground4, at stage y 10, so its trigger spans stage y 12 to
        // 13 and is 10 m wide around x 2.2. The last stage gets SavePointIndex -10, and every
        // other stage gets its own index.
        bool last = index == StageCount - 1;
        var sp = Go("SavePoint", st, 2.2f, 10);
        var spb = sp.AddComponent<SavePointBhr>();
        Box(sp, 10, 1, true, 2.5f);
        spb.SavePointIndex = last ? -10 : index;
        spb.flagSound = Clip("flag");
        spb.flag = Go("Flag", sp.transform, 1, 0).transform;
        Sprite(spb.flag.gameObject, "flag");
        spb.flagEndPoint = Go("FlagEndPoint", sp.transform, 1, 1.5f).transform;
        // Only the last stage gets the GamePass trigger, 3 m above its SavePoint.
        if (last)
        {
            var pass = Go("GamePass", st, 2.2f, 13);
            pass.AddComponent<GamePassCtr>();
            Box(pass, 2, 1, true);
            Sprite(pass, "gamepass");
        }
        return s;
    }

    static void Bean(Transform stage, string name, float x, float y, int num, int count, BeanType type, string id)
    {
        var g = Go(name, stage, x, y);
        var b = g.AddComponent<BeanBhr>();
        b.num = num;
        b.count = count;
        b.beanType = type;
        b.beanID = id;
        b.audioClip = Clip("bean");
        Box(g, 0.5f, 0.5f, true);
        Sprite(g, type.ToString());
    }

    /// <summary>
    /// Jumper prefab with a 0.8 m box. The foot probe at (0, -0.4), sized 0.7 by 0.1, is centred on
    /// the box's bottom edge and is 0.1 m narrower. The clay joint starts disabled, the crown and
    /// sunglasses start inactive, and the star particles loop but do not play on awake.
    /// </summary>
    static GameObject Jumper()
    {
        var g = Go("Jumper");
        g.tag = "Player";
        g.layer = PlayerLayer;
        var j = g.AddComponent<JumperBhr>();
        j.selfRigidbody = g.AddComponent<Rigidbody2D>();
        j.selfRigidbody.gravityScale = 2;
        Box(g, 0.8f, 0.8f);
        j.clayJoint = g.AddComponent<FixedJoint2D>();
        j.clayJoint.enabled = false;
        j.starEffect = Go("StarEffect", g.transform).AddComponent<ParticleSystem>();
        j.starEffect.playOnAwake = false;
        j.starEffect.loop = true;
        var sprite = Go("Sprite", g.transform);
        j.sr = Sprite(sprite, "jumper");
        sprite.AddComponent<Animator>();
        sprite.AddComponent<AnimationEventsCtr>();
        Sprite(Go("Crown", sprite.transform, 0.18f, 0.5f, false), "crown");
        Sprite(Go("SunGlasses", sprite.transform, 0.12f, 0.1f, false), "sunglasses");
        j.jumperState = JumperState.Jump;
        j.jumpSpeed = 12;
        j.maxSpeedH = 5;
        j.forceFactor = 10;
        j.maxForceH = 40;
        j.footOffset = new Vector2(0, -0.4f);
        j.footSize = new Vector2(0.7f, 0.1f);
        // 1 << 8 = 256, so both masks cover only the Ground layer.
        j.groundLayerMask = j.footLayerMask = 1 << GroundLayer;
        j.enemyLayer = EnemyLayer;
        j.enemyVoidLayer = EnemyVoidLayer;
        j.clayReleaseForce = 30;
        j.mouseMoveFactor = 0.05f;
        j.accFactor = 10;
        j.accFilter = 0.2f;
        // AdsPurchaseTests relies on this 5 s value when it expects the timer to be above 4.9
        // right after a star ad.
        j.invincibleDuration = 5;
        j.invincibleColorChangeInterval = 0.1f;
        j.invincibleColorArray = new[] { Color.white, Color.yellow, Color.cyan, Color.magenta };
        j.jumpAudio = Clip("jump");
        j.dieAudio = Clip("die");
        j.starAudio = Clip("star");
        j.beanAudio = Clip("bean");
        return g;
    }

    /// <summary>
    /// length only sets the name; every box gets the same Image and Text children.
    /// </summary>
    static GameObject DialogBox(int length)
    {
        var g = Go("DialogBox" + length);
        var d = g.AddComponent<DialogBhr>();
        d.image = Go("Image", g.transform).AddComponent<Image>();
        d.text = Label(g.transform, "Text");
        return g;
    }

    static GameObject Panel(Transform parent, string name, bool active = false) { return Go(name, parent, active: active); }

    /// <summary>
    /// Roots are made in this order: Main Camera, StageDirector, AudioManager, GameBG, Canvas,
    /// DialogManager, InputHelper, PurchaseManager, Example. The last loop activates them in that
    /// order. Children made with Go start active; those made with Panel start inactive unless
    /// stated.
    /// </summary>
    static void BuildScene(GameObject jumper, GameObject deathEffect, Transform[] beans, GameObject[] boxes)
    {
        var cam = Root("Main Camera");
        cam.tag = "MainCamera";
        var sc = cam.AddComponent<StageCamera>();
        sc.cameraComponent = cam.AddComponent<Camera>();
        sc.cameraUpLine = 1;
        sc.cameraDownLine = -10;
        sc.moveFactor = 0.1f;
        sc.aliveSize = new Vector2(14, 24);
        cam.AddComponent<StageAdapter>().referenceSize = 10.8f;

        var dir = Root("StageDirector");
        var sd = dir.AddComponent<StageDirector>();
        sd.prefabJumper = jumper;
        sd.prefabDeathEffect = deathEffect;
        sd.jumpInitPoint = Go("JumpInitPoint", dir.transform, 1, -0.1f).transform;

        var am = Root("AudioManager").AddComponent<AudioManager>();
        am.openMusic = Clip("open");
        am.victoryMusic = Clip("victory");
        am.bgms = new[] { Clip("bgm0"), Clip("bgm1"), Clip("bgm2") };

        var bg = Root("GameBG").AddComponent<GameBGCtr>();
        bg.img1 = Go("BG1", bg.transform).AddComponent<SpriteRenderer>();
        bg.img2 = Go("BG2", bg.transform).AddComponent<SpriteRenderer>();
        bg.curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        bg.sprites = new[] { new Sprite("bg0"), new Sprite("bg1"), new Sprite("bg2"), new Sprite("bg3") };

        var canvas = Root("Canvas").transform;
        var ui = Go("StageUI", canvas).AddComponent<StageUI>();
        var notch = Go("NotchArea", ui.transform);
        ui.notchUI = notch.AddComponent<RectTransform>();
        ui.hp = Label(notch.transform, "HP");
        ui.star = Label(notch.transform, "Star");
        ui.bean = Label(notch.transform, "Bean");
        ui.plus = Label(notch.transform, "Plus");
        ui.levelName = Label(notch.transform, "LevelName");
        ui.starSkill = Go("StarSkill", notch.transform).transform;
        // The bean counter icon at (-4, 9), which becomes BeanEffectCtr's target below.
        var beanIcon = Go("BeanIcon", notch.transform, -4, 9).transform;
        // Panel defaults to inactive, so the tip, no-star, no-hp, pause and quit panels all start
        // hidden.
        ui.tipUI = Panel(ui.transform, "TipPanel");
        ui.noStarPanel = Panel(ui.transform, "NoStarPanel");
        ui.noHpPanel = Panel(ui.transform, "NoHpPanel");
        ui.pausePanel = Panel(ui.transform, "PausePanel");
        ui.musicToggle = Go("MusicToggle", ui.pausePanel.transform).AddComponent<Toggle>();
        ui.sfxToggle = Go("SfxToggle", ui.pausePanel.transform).AddComponent<Toggle>();
        ui.quitPanel = Panel(ui.transform, "QuitPanel");
        ui.appleGameId = "3456789";

        var common = Go("CommonUICtr", canvas).AddComponent<CommonUICtr>();
        common.shopUI = Panel(common.transform, "ShopPanel");
        common.settingUI = Panel(common.transform, "SettingPanel");
        common.beanText = Label(common.shopUI.transform, "BeanText");
        // The bean title and page start shown, while the money title and page stay hidden.
        common.beanTitle = Panel(common.shopUI.transform, "BeanTitle", true);
        common.beanPage = Panel(common.shopUI.transform, "BeanPage", true);
        common.moneyTitle = Panel(common.shopUI.transform, "MoneyTitle");
        common.moneyPage = Panel(common.shopUI.transform, "MoneyPage");
        // Bean items give one hp for 10 beans and one star for 20. Ad items give one each with no
        // price. Money items give five for 1.99 and 5.99 USD.
        ShopItem(common.beanPage.transform, "BeanHpItem", ShopType.Bean, ShopItemType.hp, 1, 10, 0);
        ShopItem(common.beanPage.transform, "BeanStarItem", ShopType.Bean, ShopItemType.star, 1, 20, 0);
        ShopItem(common.beanPage.transform, "AdHpItem", ShopType.Ad, ShopItemType.hp, 1, 0, 0);
        ShopItem(common.beanPage.transform, "AdStarItem", ShopType.Ad, ShopItemType.star, 1, 0, 0);
        ShopItem(common.moneyPage.transform, "MoneyHpItem", ShopType.Money, ShopItemType.hp, 5, 0, 1.99f);
        ShopItem(common.moneyPage.transform, "MoneyStarItem", ShopType.Money, ShopItemType.star, 5, 0, 5.99f);

        var pad = Go("TouchPad", canvas).AddComponent<TouchPad>();
        pad.guideBG = Go("GuideBG", pad.transform).transform;
        Go("GuideLeft", pad.guideBG).AddComponent<Image>();
        Go("GuideRight", pad.guideBG).AddComponent<Image>();

        var be = Go("BeanEffectCtr", canvas).AddComponent<BeanEffectCtr>();
        be.target = beanIcon;
        be.parents = Go("EffectLayer", canvas).transform;
        be.prefab1 = beans[0];
        be.prefab2 = beans[1];
        be.prefab3 = beans[2];
        be.time1 = 0.3f;
        be.time2 = 0.5f;
        be.waitTime2 = 0.1f;
        be.radius = 1;
        // Both phases share one curve object.
        be.curve1 = be.curve2 = AnimationCurve.EaseInOut(0, 0, 1, 1);

        var wel = Go("WelcomeSceneCtr", canvas).AddComponent<WelcomeSceneCtr>();
        // The guide panel starts shown, while the victory and menu panels stay hidden.
        wel.guidePanel = Panel(wel.transform, "GuidePanel", true);
        wel.victoryPanel = Panel(wel.transform, "VictoryPanel");
        wel.menuPanel = Panel(wel.transform, "MenuPanel");

        var dm = Root("DialogManager").AddComponent<DialogManager>();
        // boxes[0..6] are lengths 1 to 7 and boxes[7..10] are 42, 52, 62 and 72, matching the
        // field names.
        dm.prefabDialogBox1 = boxes[0];
        dm.prefabDialogBox2 = boxes[1];
        dm.prefabDialogBox3 = boxes[2];
        dm.prefabDialogBox4 = boxes[3];
        dm.prefabDialogBox5 = boxes[4];
        dm.prefabDialogBox6 = boxes[5];
        dm.prefabDialogBox7 = boxes[6];
        dm.prefabDialogBox42 = boxes[7];
        dm.prefabDialogBox52 = boxes[8];
        dm.prefabDialogBox62 = boxes[9];
        dm.prefabDialogBox72 = boxes[10];
        Root("InputHelper").AddComponent<InputHelper>();
        Root("PurchaseManager").AddComponent<PurchaseManager>();
        Root("Example").AddComponent<Example>().androidGameId = "3456788";
        foreach (var r in roots)
            r.SetActive(true);
    }

    /// <summary>
    /// Every item is priced in USD and gets a Price label. beanPrice or money is 0 where the item
    /// does not use it.
    /// </summary>
    static void ShopItem(Transform page, string name, ShopType type, ShopItemType item, int num, int beanPrice, float money)
    {
        var s = Go(name, page).AddComponent<ShopItemCtr>();
        s.shopType = type;
        s.shopItemType = item;
        s.num = num;
        s.beanPrice = beanPrice;
        s.moneyType = "USD";
        s.moneyPrice = money;
        s.priceText = Label(s.transform, "Price");
    }
}
