// The scenes and prefabs, built in code the way their Unity scenes would hold them. Art is blank,
// sounds are empty clips; the values are what an inspector would hold.
using System;
using System.Linq;
using Headless;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab with static methods; Register hands the scene builders to Engine
/// by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Physics layer indices. Masks are formed as 1 &lt;&lt; layer, so Player gives 512, and the
    /// bit 1 stands for layer 0.
    /// </summary>
    public const int Ground = 8, Player = 9, Enemy = 10, Breakable = 11;

    /// <summary>The fighters, in Master's order: name, health, melee, attack damage, attack wait, bomb.</summary>
    public static readonly (string Name, float Health, bool Melee, float Damage, float Wait, string Bomb, int Kills)[] Fighters =
    {
        ("Knight", 120, true, 25, 1f, "Bomb", 0),
        ("Mage", 80, false, 30, 2f, "Flash", 3),
        ("Rogue", 100, true, 20, 0.5f, "Poison", 10),
        ("Ranger", 90, false, 15, 1.5f, "Splinter", 25),
    };

    public static void Register()
    {
        Engine.AddScene("Loading", Loading);
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("UI", Menu);
        Engine.AddScene("Level1", Level1);
        Engine.AddScene("Arena", Arena);
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        // worldPositionStays false makes the x and y on the next line relative to the parent. With
        // no parent they are world coordinates.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Overload for unparented objects placed on a physics layer.
    /// </summary>
    static GameObject Obj(string name, int layer, float x, float y) { var g = Obj(name, null, x, y); g.layer = layer; return g; }

    /// <summary>
    /// Every label gets a Text. For any T other than Text, the requested component is added beside
    /// it, so the sliders, buttons and input fields here also carry a Text holding the given
    /// string.
    /// </summary>
    static T Label<T>(string name, Transform parent, string text = "") where T : Component
    {
        var g = Obj(name, parent);
        g.AddComponent<Text>().text = text;
        return typeof(T) == typeof(Text) ? g.GetComponent<T>() : g.AddComponent<T>();
    }

    /// <summary>
    /// Reflection reaches non-public fields. A misspelt name makes GetField return null, and
    /// SetValue then throws NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);

    /// <summary>
    /// w and h are the size of a box or capsule. For a circle, w is the radius and h is ignored.
    /// </summary>
    static T Box<T>(GameObject g, float w, float h, bool trigger = false) where T : Collider2D
    {
        var c = g.AddComponent<T>();
        c.isTrigger = trigger;
        if (c is BoxCollider2D b) b.size = new Vector2(w, h);
        if (c is CapsuleCollider2D k) k.size = new Vector2(w, h);
        if (c is CircleCollider2D r) r.radius = w;
        return c;
    }

    /// <summary>
    /// A loose physical object: a sprite, a Rigidbody2D with the given gravity scale, and a circle
    /// collider of radius size.
    /// </summary>
    static GameObject Prop(string name, float x, float y, float size, float gravity = 1)
    {
        var g = Obj(name, null, x, y);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Rigidbody2D>().gravityScale = gravity;
        Box<CircleCollider2D>(g, size, 0);
        return g;
    }

    /// <summary>
    /// Gives two clips per sound, such as "step0" and "step1", which CharacterMovement picks from
    /// by index.
    /// </summary>
    static AudioClip[] Clips(string name) => new[] { new AudioClip { name = name + "0" }, new AudioClip { name = name + "1" } };

    static GameObject Effect(string name)
    {
        var g = Engine.Prefab(Obj(name));
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    /// <summary>
    /// The floor is 60 wide and 1 tall, centred at y -0.5, so its top edge lies at y 0.
    /// </summary>
    static void Floor() => Box<BoxCollider2D>(Obj("Ground", Ground, 0, -0.5f), 60, 1);

    static void MainCamera()
    {
        var g = Obj("Main Camera");
        // z -10 puts the camera in front of the 2D plane.
        g.transform.position = new Vector3(0, 2, -10);
        g.tag = "MainCamera";
        g.AddComponent<Camera>();
        var f = g.AddComponent<FollowCamera>();
        // FollowCamera's limits run from -30 to 30 in x and from -3 to 15 in y.
        f.BottomLeft = Obj("BottomLeft", null, -30, -3).transform;
        f.TopRight = Obj("TopRight", null, 30, 15).transform;
        f.Smoothness = 2;
    }

    /// <summary>A fighter's body: sprite, animator, body, capsule and sound.</summary>
    static GameObject Body(string name, int layer, float x, float y)
    {
        var g = Obj(name, layer, x, y);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Animator>();
        g.AddComponent<Rigidbody2D>();
        // CharacterMovement.Initialize reads this capsule: offset = (0, 0) - (0, 1.6 / 2.5) = (0,
        // -0.64), the centre of its ground probe.
        Box<CapsuleCollider2D>(g, 0.8f, 1.6f);
        g.AddComponent<AudioSource>();
        return g;
    }

    /// <summary>A bomb's inactive Splinter child holding 20 shards.</summary>
    static Splinter Splinters(GameObject bomb, Func<GameObject> shard)
    {
        var s = Obj("Splinter", bomb.transform);
        s.AddComponent<AudioSource>();
        // Twenty shard props become children at local origin, so they start where the bomb is.
        for (int i = 0; i < 20; i++) shard().transform.SetParent(s.transform, false);
        var splinter = s.AddComponent<Splinter>();
        splinter.Force = 5;
        // The Splinter child and its shards are left inactive.
        s.SetActive(false);
        return splinter;
    }

    // ---------------------------------------------------------------- single-player prefabs

    static GameObject SpBomb(string kind, int affected)
    {
        var g = Engine.Prefab(Prop(kind, 0, 0, 0.2f));
        // Bombs aimed only at the player, which enemies throw, weigh 10, and the player's weigh 2.
        // The same impulse from SpellCast therefore moves the lighter bomb five times as fast.
        g.GetComponent<Rigidbody2D>().mass = affected == 1 << Player ? 10 : 2;
        if (kind == "Bomb") { var b = g.AddComponent<FireBomb>(); b.AffectedLayer = affected; b.BlastAnim = Effect("Blast"); }
        if (kind == "Flash") { var b = g.AddComponent<FlashBomb>(); b.AffectedLayer = affected; b.StunAnim = Effect("Stun"); b.ExplodeRadius = 4; b.FlashTime = 5; }
        if (kind == "Poison") { var b = g.AddComponent<PoisonBomb>(); b.AffectedLayer = affected; b.PoisonAnim = Effect("Mist"); b.Damage = 10; b.ExplodeRadius = 3; b.PoisonTime = 12; }
        // The splinter bomb takes no layer mask here.
        if (kind == "Splinter") g.AddComponent<SpinterBomb>().S = Splinters(g, () => Prop("Shard", 0, 0, 0.05f));
        return g;
    }

    static GameObject Shot(float damage, int affected, float radius)
    {
        var g = Engine.Prefab(Obj("Shot"));
        g.AddComponent<SpriteRenderer>();
        var b = g.AddComponent<FireBomb>();
        // A FireBomb with ExplodeTime 0.1 serves as the fighter's hit. The caller supplies its
        // damage, radius and targets.
        b.Damage = damage; b.ExplodeTime = 0.1f; b.ExplodeRadius = radius; b.AffectedLayer = affected; b.BlastAnim = Effect("Hit");
        return g;
    }

    static T Character<T>(string name, int fighter, int layer, float x, float y) where T : CharacterMovement
    {
        var f = Fighters[fighter];
        var m = Body(name, layer, x, y).AddComponent<T>();
        // Player-side fighters hit enemies, breakables and layer 0: 1024 | 2048 | 1 = 3073.
        // Enemies hit only the player, 512.
        int targets = layer == Player ? (1 << Enemy | 1 << Breakable | 1) : 1 << Player;
        // Copies the Fighters row's stats over the CharacterMovement defaults.
        m.Health = f.Health; m.MilliWeapon = f.Melee; m.FP = f.Damage; m.AttackWait = f.Wait;
        // JumpForce 6 is applied as an impulse in Jump. The ground probe, of radius 0.2, looks
        // only at the Ground layer.
        m.JumpForce = 6; m.JumpRadius = 0.2f; m.JumpLayer = 1 << Ground;
        // Attacks and bombs spawn 0.6 ahead and 0.2 up. WavePos is a child, so it follows flips.
        m.WavePos = Obj("WavePos", m.transform, 0.6f, 0.2f).transform;
        m.AttackObject = Shot(f.Damage, targets, 1.5f);
        m.Bomb = SpBomb(f.Bomb, targets);
        m.BloodStrains = Effect("Blood");
        m.WalkSound.Clips = Clips("step"); m.WalkSound.RepeatTime = 0.4f;
        m.AttackSound.Clips = Clips("swing"); m.JumpSound.Clips = Clips("jump"); m.DieSound.Clips = Clips("hurt");
        return m;
    }

    // ---------------------------------------------------------------- network prefabs

    static GameObject NetBomb(string kind)
    {
        // Network bombs hit players, breakables and layer 0: 512 | 2048 | 1 = 2561.
        int affected = 1 << Player | 1 << Breakable | 1;
        var g = Engine.Prefab(Prop(kind, 0, 0, 0.2f));
        g.AddComponent<NetworkTransform>();
        if (kind == "Bomb") { var b = g.AddComponent<FireBombNetwork>(); b.AffectedLayer = affected; b.BlastAnim = Effect("Blast"); }
        if (kind == "Flash") { var b = g.AddComponent<FlashBombNetwork>(); b.AffectedLayer = affected; b.StunAnim = Effect("Stun"); b.ExplodeRadius = 4; b.FlashTime = 5; }
        if (kind == "Poison") { var b = g.AddComponent<PoisonBombNetwork>(); b.AffectedLayer = affected; b.PoisonAnim = Effect("Mist"); b.Damage = 10; b.ExplodeRadius = 3; b.PoisonTime = 12; }
        // Network shards are destroyable environmental weapons rather than plain props.
        if (kind == "Splinter") g.AddComponent<SplinterBombNetworked>().S = Splinters(g, () => Weapon("Shard", 0.05f, true));
        return g;
    }

    /// <summary>
    /// Shared by arena rocks and splinter shards. Rocks pass false for destroyable and shards pass
    /// true.
    /// </summary>
    static GameObject Weapon(string name, float size, bool destroyable)
    {
        var g = Prop(name, 0, 0, size);
        g.AddComponent<AudioSource>();
        var w = g.AddComponent<EnvironmentalWeaponNetwork>();
        w.Destroyable = destroyable;
        w.DamagePerSqrVelocity = 2;
        return g;
    }

    static GameObject NetFighter(int fighter)
    {
        var f = Fighters[fighter];
        // The prefab is named after the fighter and built on the Player layer at the origin.
        var g = Engine.Prefab(Body(f.Name, Player, 0, 0));
        // The tag is set on the prefab, so every spawned copy carries it.
        g.tag = "Player";
        g.AddComponent<NetworkTransform>();
        // The name canvas sits 1.2 above the body's centre, past the capsule's 0.8 half-height.
        var canvas = Obj("Canvas", g.transform, 0, 1.2f);
        var m = g.AddComponent<CharacterMovementNetwork>();
        m.EventCamera = canvas.AddComponent<Canvas>();
        m.NameText = Label<Text>("Name", canvas.transform);
        m.Health = f.Health; m.MilliWeapon = f.Melee; m.FP = f.Damage; m.AttackWait = f.Wait;
        m.JumpForce = 6; m.JumpRadius = 0.2f; m.JumpLayer = 1 << Ground;
        // Unlike the single-player WavePos, this one sits 0.4 below the centre.
        m.WavePos = Obj("WavePos", g.transform, 0.6f, -0.4f).transform;
        var wave = Engine.Prefab(Obj("Wave"));
        wave.AddComponent<SpriteRenderer>();
        // A trigger box, so the wave detects overlaps without pushing bodies.
        Box<BoxCollider2D>(wave, 0.6f, 0.6f, true);
        var w = wave.AddComponent<SwordWavePropertyNetwork>();
        w.Range = 3; w.WaveSpeed = 3; w.Flash = Effect("Spark");
        // Online, the attack is this wave (range 3, speed 3) rather than the Shot used offline.
        m.AttackObject = wave;
        m.Bomb = NetBomb(f.Bomb);
        m.BloodStrains = Effect("Blood");
        m.WalkSound.Clips = Clips("step"); m.WalkSound.RepeatTime = 0.4f;
        m.AttackSound.Clips = Clips("swing"); m.JumpSound.Clips = Clips("jump"); m.DieSound.Clips = Clips("hurt");
        return g;
    }

    // ---------------------------------------------------------------- scenes

    static void Loading()
    {
        var master = Obj("Master").AddComponent<Master>();
        // One prefab per Fighters row in the same order, so Players[i] matches Fighters[i] and
        // KillsToUnlock[i].
        master.Players = Enumerable.Range(0, Fighters.Length).Select(i => Engine.Prefab(Character<CharacterMovement>(Fighters[i].Name, i, Player, 0, 0).gameObject)).ToArray();
        // Tagged after Character returns. Clones made from these prefabs copy the tag, which
        // CharacterMovement.Awake checks.
        foreach (var p in master.Players) p.tag = "Player";
        // Kills needed per fighter, in order: 0, 3, 10 and 25.
        master.KillsToUnlock = Fighters.Select(f => f.Kills).ToArray();
        master.PlayerName = "Player";
        var canvas = Obj("LoadingCanvas");
        var screen = canvas.AddComponent<LoadingScreen>();
        screen.LoadingSlider = Label<Slider>("LoadingBar", canvas.transform);
        // Label gave the slider a Text. Disabling it keeps the bar from being listed as text on
        // the screen printout.
        screen.LoadingSlider.GetComponent<Text>().enabled = false;
        screen.Percentage = Label<Text>("Percentage", canvas.transform, "0%");
    }

    static void Splash()
    {
        var parent = Obj("FadeCanvas");
        var overlay = Obj("Overlay", parent.transform);
        overlay.AddComponent<Image>().color = Color.black;
        // Six empty message labels, Message1 to Message6.
        for (int i = 0; i < 6; i++) Label<Text>("Message" + (i + 1), overlay.transform);
        overlay.AddComponent<AutoFade>().Parent = parent.transform;
        Obj("Splash").AddComponent<Splash>().SplashTime = 1;
    }

    static Animateable Panel(string name, Transform canvas, bool isDefault)
    {
        var g = Obj(name, canvas);
        g.AddComponent<Animator>();
        var a = g.AddComponent<Animateable>();
        // The panel created with true is also set as AnimationMaster's CurrentPanel.
        a.isDefaultPanel = isDefault;
        return a;
    }

    static void Menu()
    {
        var canvas = Obj("MenuCanvas").transform;
        var am = Obj("AnimationMaster", canvas);
        am.AddComponent<AudioSource>();
        var m = am.AddComponent<AnimationMaster>();
        m.ButtonClip = new AudioClip { name = "button" }; m.KeyClip = new AudioClip { name = "key" }; m.PanelClip = new AudioClip { name = "panel" };
        m.CurrentPanel = Panel("MainPanel", canvas, true);
        var fighters = Panel("FighterPanel", canvas, false).transform;
        Panel("MapPanel", canvas, false);
        Panel("MultiplayerPanel", canvas, false);
        Panel("ProfilePanel", canvas, false);
        // The preview and shadow animators sit inside the fighter panel.
        m.DispAnim = new[] { Obj("FighterPreview", fighters).AddComponent<Animator>(), Obj("FighterShadow", fighters).AddComponent<Animator>() };
        m.DispText = new[] { Label<Text>("StatsText", fighters), Label<Text>("AttackText", fighters), Label<Text>("BombText", fighters) };
        m.PlayButton = Obj("PlayButton", fighters).AddComponent<Button>();
        m.PlayText = Label<Text>("PlayText", m.PlayButton.transform, "Play");
        // Through Label, both name fields are InputFields that also carry a Text.
        m.NameSpace = new[] { Label<InputField>("NameField", canvas), Label<InputField>("ProfileNameField", canvas) };
        var grid = Obj("MapGrid", canvas);
        // A fixed 400 by 300 area for the layout, with 10 padding and 5 spacing.
        grid.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
        var layout = grid.AddComponent<GridLayoutGroup>();
        layout.padding = new RectOffset(10, 10, 10, 10); layout.spacing = new Vector2(5, 5);
        grid.AddComponent<DynamicGridLayout>();
        var map = Label<Button>("Map1", grid.transform, "Level1");
        // The map button starts inactive and is held in Maps.
        map.gameObject.SetActive(false);
        m.Maps = new[] { map.gameObject };

        var energy = Obj("Energy", canvas);
        energy.AddComponent<Image>();
        for (int i = 1; i <= 5; i++) Obj("EnergyBar" + i, energy.transform).AddComponent<Image>();
        energy.AddComponent<SetEnergy>().text = Label<Text>("EnergyText", canvas);
        Obj("ShareButton", canvas).AddComponent<ShareButton>();

        var nm = Obj("NetworkManager");
        var cnm = nm.AddComponent<CustomNetworkManager>();
        cnm.discovery = nm.AddComponent<NetworkDiscovery>();
        // Network fighter prefabs, in Fighters order.
        cnm.spawnPrefabs = Enumerable.Range(0, Fighters.Length).Select(NetFighter).ToList();
        // Matches use the Arena scene, and the manager returns to UI when offline. GameTime is
        // 120.
        cnm.onlineScene = "Arena"; cnm.offlineScene = "UI"; cnm.GameTime = 120;
        Obj("LocalPlayInit", canvas).AddComponent<LocalPlayInit>();

        var lan = Obj("JoinGameLocal", canvas);
        lan.AddComponent<Button>();
        var jgl = lan.AddComponent<JoinGameLocal>();
        // status and roomListParent are set through Set, which reaches non-public fields.
        Set(jgl, "status", Label<Text>("LanStatus", canvas));
        Set(jgl, "roomListParent", Obj("LanRoomList", canvas).transform);
        var lanItem = Engine.Prefab(Obj("LanRoom"));
        lanItem.AddComponent<Button>();
        lanItem.AddComponent<RoomListItomLocal>();
        Label<Text>("LanRoomName", lanItem.transform);
        jgl.roomListItemPrefab = lanItem;

        // HostGame sits on the same object as its button.
        Obj("HostGame", canvas).AddComponent<Button>().gameObject.AddComponent<HostGame>();
        var online = Obj("JoinGame", canvas);
        online.AddComponent<Button>();
        var jg = online.AddComponent<JoinGame>();
        Set(jg, "status", Label<Text>("OnlineStatus", canvas));
        Set(jg, "roomListParent", Obj("OnlineRoomList", canvas).transform);
        var item = Engine.Prefab(Obj("OnlineRoom"));
        item.AddComponent<Button>();
        var ri = item.AddComponent<RoomListItem>();
        Set(ri, "roomNameText", Label<Text>("OnlineRoomName", item.transform));
        Set(jg, "roomListItemPrefab", item);

        var ripples = Obj("Ripples", canvas);
        var ripple = ripples.AddComponent<UIRipple>();
        // The start and end colours are both red.
        ripple.Speed = 2; ripple.MaxSize = 3; ripple.StartColor = ripple.EndColor = Color.red;
        var timer = ripples.AddComponent<RippleTimer>();
        // The timer has rate 1 and three colours added to its list.
        timer.Rate = 1; timer.Colors.AddRange(new[] { Color.red, Color.green, Color.blue });
    }

    static void Level1()
    {
        Floor();
        // The fighter prefab Master returns is placed at y 0.8, half the capsule's 1.6 height, so
        // its bottom rests on the floor top at y 0. Renaming the clone to "Player" lets commands
        // find it by that name.
        UnityEngine.Object.Instantiate(Master.Data.master.GetPlayer(), new Vector3(0, 0.8f, 0), Quaternion.identity).name = "Player";
        // Enemies take Fighters[1]'s row, then their health is overridden to 50.
        var bomber = Character<AIBomb>("AIBomb", 1, Enemy, 10, 0.8f);
        // This enemy's JumpLayer is the Player layer instead of Ground.
        bomber.Health = 50; bomber.JumpLayer = 1 << Player; bomber.DetectionBreadthDown = 0.5f; bomber.patrolRoute = "LR";
        bomber.ActiveIndicator = Obj("BombIndicator", bomber.transform, 0, 1.2f);
        var shooter = Character<AIShoot>("AIShoot", 1, Enemy, -8, 0.8f);
        shooter.Health = 50; shooter.AttackLayer = 1 << Player; shooter.DetectionBreadthDown = 0.5f; shooter.DitectionArea = 3; shooter.patrolRoute = "LUR";
        // Replaces the shot from Character with one of damage 10 and radius 3 that hits only the
        // player.
        shooter.AttackObject = Shot(10, 1 << Player, 3);
        shooter.ActiveIndicator = Obj("ShootIndicator", shooter.transform, 0, 1.2f);

        var sw = Obj("Switch", 0, 3, 0.5f);
        sw.AddComponent<SpriteRenderer>(); sw.AddComponent<LineRenderer>(); sw.AddComponent<AudioSource>();
        Box<BoxCollider2D>(sw, 1, 1, true);
        var s = sw.AddComponent<Switch>();
        s.AfterComplete = new Sprite { name = "SwitchDone" };
        // Three breakable crates at x 14, 15 and 16 become the switch's action objects.
        s.ActionObj = Enumerable.Range(1, 3).Select(i =>
        {
            var c = Obj("Crate" + i, Breakable, 13 + i, 0.5f);
            c.AddComponent<SpriteRenderer>();
            Box<BoxCollider2D>(c, 1, 1);
            var d = c.AddComponent<Destructible>();
            d.AfterDestruct = Color.gray; d.DestructibleAnimation = Effect("Debris");
            return d;
        }).ToArray();

        // A trigger zone at x -4 holding a rock prefab, with FirstInstance 0.5.
        var spawner = Obj("RockSpawner", 0, -4, 1.5f);
        Box<BoxCollider2D>(spawner, 2, 1, true);
        var t = spawner.AddComponent<TriggerEnterSpawner>();
        t.Obj = new[] { Engine.Prefab(Prop("Rock", 0, 0, 0.3f)) };
        t.FirstInstance = 0.5f;

        // Gravity scale 0 and a trigger collider, so the bird floats and passes through bodies.
        var bird = Prop("Bird", 1.5f, 1, 0.5f, 0);
        bird.GetComponent<Collider2D>().isTrigger = true;
        bird.AddComponent<BirdAnim>();
        var lamp = Prop("Lamp", -2, 3, 0.3f);
        var rope = Obj("Rope", null, -2, 5);
        rope.AddComponent<LineRenderer>().positionCount = 2;
        // The joint links the rope's anchor at (-2, 5) to the lamp two units below.
        rope.AddComponent<DistanceJoint2D>().connectedBody = lamp.GetComponent<Rigidbody2D>();
        rope.AddComponent<DrawRope>();

        MainCamera();
        var ui = Obj("InGameUI");
        var igu = ui.AddComponent<InGameUI>();
        igu.HealthBar = Label<Slider>("HealthBar", ui.transform);
        igu.PausePanel = Obj("PausePanel", ui.transform);
        igu.HeaderText = Label<Text>("Header", igu.PausePanel.transform);
        igu.ResumeBtn = Label<Button>("ResumeButton", igu.PausePanel.transform, "Resume");
        Label<Button>("RestartButton", igu.PausePanel.transform, "Restart");
        Label<Button>("MenuButton", igu.PausePanel.transform, "Menu");
        // The pause panel and its buttons start hidden.
        igu.PausePanel.SetActive(false);
        Clock(ui.transform, false);
        // Each tool gets its own object named after its type.
        foreach (var tool in new[] { typeof(TileManager), typeof(TileManagerSL), typeof(MapGizmo), typeof(SwitchSetter) })
            Obj(tool.Name).AddComponent(tool);
    }

    static void Clock(Transform ui, bool networked)
    {
        var g = Obj("Clock", ui);
        g.AddComponent<Image>();
        Label<Text>("ClockText", g.transform);
        // Level1 passes false and Arena passes true.
        g.AddComponent<Clock>().Networked = networked;
    }

    static void Arena()
    {
        Floor();
        var spawner = Obj("Spawner", null, 0, 1);
        // Two spawn points, 5 units either side of the spawner at (0, 1).
        Obj("SpawnLeft", spawner.transform, -5, 0); Obj("SpawnRight", spawner.transform, 5, 0);
        spawner.AddComponent<SpawnerNetwork>();
        var hell = Obj("Hell", null, 0, -20);
        // A 400-wide trigger at y -20, below the floor.
        Box<BoxCollider2D>(hell, 400, 4, true);
        hell.AddComponent<NetworkedHell>();

        var sw = Obj("Switch", 0, 8, 0.5f);
        sw.AddComponent<SpriteRenderer>(); sw.AddComponent<LineRenderer>();
        Box<BoxCollider2D>(sw, 1, 1, true);
        var s = sw.AddComponent<SwitchNetwork>();
        s.ActionObj = Enumerable.Range(1, 3).Select(i =>
        {
            // Tiles at x 13, 14 and 15.
            var c = Obj("Tile" + i, Breakable, 12 + i, 0.5f);
            c.AddComponent<SpriteRenderer>();
            Box<BoxCollider2D>(c, 1, 1);
            var d = c.AddComponent<DestructibleNetwork>();
            d.AfterDestruct = Color.gray; d.DestructibleAnimation = Effect("Debris");
            return d;
        }).ToArray();
        var drop = Obj("WeaponSpawner", 0, -10, 1.5f);
        Box<BoxCollider2D>(drop, 2, 1, true);
        var t = drop.AddComponent<TriggerEnterSpawnerNetwork>();
        // Arena rocks are not destroyable.
        t.Obj = new[] { Engine.Prefab(Weapon("Rock", 0.3f, false)) };
        t.FirstInstance = 0.5f;

        MainCamera();
        var ui = Obj("InGameNetworkUI");
        var igu = ui.AddComponent<InGameNetworkUI>();
        igu.HealthBar = Label<Slider>("HealthBar", ui.transform);
        // The leave button fills the ResumeBtn slot.
        igu.ResumeBtn = Label<Button>("DisconnectButton", ui.transform, "Leave");
        igu.DisplayArea = Obj("Scoreboard", ui.transform);
        igu.LBMessage = Label<Text>("ScoreTitle", igu.DisplayArea.transform);
        igu.ParentOfPlayerElement = Obj("ScoreRows", igu.DisplayArea.transform).transform;
        // The scoreboard starts hidden. Its rows come from the ScoreRow prefab, placed under
        // ScoreRows.
        igu.DisplayArea.SetActive(false);
        var row = Engine.Prefab(Obj("ScoreRow"));
        var pe = row.AddComponent<PlayerElement>();
        pe.Name = Label<Text>("RowName", row.transform); pe.Kills = Label<Text>("RowKills", row.transform);
        igu.PlayerElement = row;
        var timer = Obj("NetworkTimer", ui.transform);
        timer.AddComponent<RectTransform>();
        var nt = timer.AddComponent<NetworkTimer>();
        nt.T = Label<Text>("TimerText", timer.transform);
        nt.Indicator = timer.AddComponent<Animator>();
        Clock(ui.transform, true);
        Obj("LeaveRoom").AddComponent<LeaveRoom>();
    }

    /// <summary>Another machine on the LAN broadcasting a room (the start's `lan NAME`).</summary>
    public static void LanHost(string name)
    {
        var g = new GameObject("LanHost " + name);
        // Survives scene loads, so the broadcast keeps running as scenes change.
        UnityEngine.Object.DontDestroyOnLoad(g);
        var d = g.AddComponent<NetworkDiscovery>();
        d.broadcastData = name;
        // Initialize must come before StartAsServer, which then broadcasts the name as its data.
        d.Initialize();
        d.StartAsServer();
    }
}
