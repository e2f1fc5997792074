using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pixelnest.BulletML;
using UnityEngine;
using Xunit;

/// <summary>
/// The gameplay scene built in code: what the scene file would hold (ship, HUD, windows, buttons,
/// spawner and splines) and the prefabs the scripts load by path.
/// </summary>
public static class GameplayScene
{
    /// <summary>The layers: the ship and enemies where the beams' masks (257, 513) look for them, then player shots,
    /// enemy shots and pickups.</summary>
    public const int ShipLayer = 8, EnemyLayer = 9, PlayerShotLayer = 10, EnemyShotLayer = 11, PickupLayer = 12;

    /// <summary>Where the HUD camera (orthographic size 12.8 at z -30, before the tutorial's z -20) sees the Pause, Free- and Paid-bomb buttons.</summary>
    public static readonly Vector3 PausePos = new Vector3(6, 11, 0), FreeBombPos = new Vector3(-6, -11, 0), PaidBombPos = new Vector3(6, -11, 0);

    /// <summary>
    /// Builds: a new logged-in account, PlayerInfoBuffer (this hull, else the account's equipped one; this level;
    /// LevelData from the server stand-in's Files/Levels/&lt;file&gt;.json, or no enemies when file is null), the
    /// default prefabs (Prefabs/Enemies/*, Prefabs/Weapons/*, Prefabs/Bombs/Bomb and PaidBomb); then setup runs
    /// (to register other prefabs) and the "Gameplay" scene of Build is loaded and started. Returns the ship.
    /// </summary>
    public static PlayerControl Load(HullViewModel hull = null, int level = 1, string file = null, Action setup = null)
    {
        var scroller = Game.LogIn();
        PlayerInfoBuffer.Hull = hull ?? scroller.Player.EquippedHull;
        PlayerInfoBuffer.Level = level;
        PlayerInfoBuffer.LevelData = file == null
            ? new LevelData { MoveTimer = 60, Enemies = "[]" }
            : LitJson.JsonMapper.ToObject<LevelData>(File.ReadAllText(Path.Combine(GameServer.Catalogue.FilesDir, "Levels", file + ".json")));
        foreach (var name in new[] { "CorporationScout", "AttackBoat", "PirateScoundrel", "Piranha" })
            Enemy(name);
        RegisterWeapons();
        Resources.Register("Prefabs/Bombs/Bomb", Bomb("Bomb"));
        Resources.Register("Prefabs/Bombs/PaidBomb", Bomb("PaidBomb"));
        if (setup != null) setup();
        EngineHost.RegisterScene("Gameplay", Build);
        EngineHost.LoadScene("Gameplay");
        EngineHost.RunFrames(2);
        Assert.Empty(EngineHost.Errors);
        return PlayerControl.Instance;
    }

    /// <summary>A hull "Wasp" (MaxHealth 300, free bomb "Bomb" every 20 s) carrying these front weapons.</summary>
    public static HullViewModel Hull(params WeaponViewModel[] front)
    {
        return new HullViewModel { Name = "Wasp", MaxHealth = 300, BombPrefab = "Bomb", FreeBombCd = 20,
            EquippedFrontWeapons = new List<WeaponViewModel>(front), EquippedRearWeapons = new List<WeaponViewModel>() };
    }

    /// <summary>A weapon whose prefab is Prefabs/Weapons/&lt;sprite&gt; (see RegisterWeapons).</summary>
    public static WeaponViewModel Weapon(string sprite, float kinetic = 10, float firerate = 0.2f)
    {
        return new WeaponViewModel { Sprite = sprite, Firerate = firerate, Damage = new BulletDamage { Kinetic = kinetic } };
    }

    /// <summary>
    /// The scene: HudCamera, FrameCounter, splines Spline1 (x -4) and Spline2 (x 4) from y 14 down to -14 and
    /// BossSpline (y 8, x -3..3), EnemySpawner, colliders Top and Bottom (y 15, -15) that stop what leaves the
    /// screen, the ship "Player" (ShipLayer, anchors, PlayerControl,
    /// PlayerMovementController), HP, XP, Combo, MusicPlayer, GameplaySoundManager, the windows (hidden at y 50)
    /// and the three HUD buttons with BoxColliders. Every inspector field left empty is filled as in a scene
    /// (see Game.Fill); the layer collision matrix lets pickups meet only the ship, player shots only enemies, enemy
    /// shots and enemies the ship (Default, where Top and Bottom are, meets every layer).
    /// </summary>
    public static void Build()
    {
        var meet = new[] { (PickupLayer, ShipLayer), (PlayerShotLayer, EnemyLayer), (EnemyShotLayer, ShipLayer), (EnemyLayer, ShipLayer) };
        for (int a = ShipLayer; a <= PickupLayer; a++)
            for (int b = ShipLayer; b <= PickupLayer; b++)
                Physics2D.IgnoreLayerCollision(a, b, !meet.Contains((a, b)) && !meet.Contains((b, a)));
        var root = new GameObject("Scene");
        root.SetActive(false);
        var camera = Obj("HudCamera", root, new Vector3(0, 0, -30)).AddComponent<Camera>();
        camera.orthographicSize = 12.8f;
        Obj("FrameCounter", root).AddComponent<FrameCounter>();
        Spline("Spline1", root, new Vector3(-4, 14), new Vector3(-4, 0), new Vector3(-4, -14));
        Spline("Spline2", root, new Vector3(4, 14), new Vector3(4, 0), new Vector3(4, -14));
        Spline("BossSpline", root, new Vector3(-3, 8), new Vector3(0, 9), new Vector3(3, 8));
        Obj("EnemySpawner", root).AddComponent<EnemySpawner>();
        Obj("Top", root, new Vector3(0, 15)).AddComponent<BoxCollider2D>().size = new Vector2(30, 1);
        Obj("Bottom", root, new Vector3(0, -15)).AddComponent<BoxCollider2D>().size = new Vector2(30, 1);

        var ship = Obj("Player", root);
        ship.layer = ShipLayer;
        ship.AddComponent<tk2dSprite>();
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<BoxCollider2D>();
        var player = ship.AddComponent<PlayerControl>();
        player.LeftAnchor = Obj("LeftAnchor", ship, new Vector3(-1, 0.8f)).transform;
        player.MiddleAnchor = Obj("MiddleAnchor", ship, new Vector3(0, 1)).transform;
        player.RightAnchor = Obj("RightAnchor", ship, new Vector3(1, 0.8f)).transform;
        player.PaidBombPrefabName = "PaidBomb";
        player.PaidBombCooldown = 1;
        player.PaidBombDelay = player.PaidBombEnding = 0.2f;
        var steer = ship.AddComponent<PlayerMovementController>();
        steer.HudCamera = camera;
        steer.ShipSprite = ship.GetComponent<tk2dSprite>();

        Obj("HP", root).AddComponent<HP>();
        Obj("XP", root).AddComponent<XP>();
        var combo = Obj("Combo", root);
        combo.AddComponent<tk2dTextMesh>();
        combo.AddComponent<Combo>();
        Obj("MusicPlayer", root).AddComponent<MusicPlayer>().MusicClip = new AudioClip[6];
        var sounds = Obj("GameplaySoundManager", root).AddComponent<GameplaySoundManager>();
        sounds.PlayerAudioSources = sounds.ExplosionAudioSources = sounds.EnemyAudioSources = sounds.MiscAudioSources = new AudioSource[0];

        var pause = Obj("PauseMenu", root).AddComponent<PauseMenu>();
        Obj("BombsShop", root).AddComponent<GameplayBombsShop>();
        Obj("GoodiesShop", root).AddComponent<GameplayGoodiesShop>();
        Obj("ReviveMenu", root).AddComponent<ReviveMenu>();
        Obj("WinScreen", root).AddComponent<WinFailWindow>().WindowType = WinFailWindow.CompleteGameWindowType.Win;
        Obj("FailScreen", root).AddComponent<WinFailWindow>().WindowType = WinFailWindow.CompleteGameWindowType.Lose;
        Obj("PleaseWait", root).AddComponent<GameplayPleaseWaitMessage>();
        Obj("Dialogs", root).AddComponent<GameplayDialogController>();
        Obj("TutorialDialogs", root).AddComponent<GameplayTutorialDialogs>();
        foreach (var window in root.GetComponentsInChildren<GameplayWindowControllerBase>(true))
            window.transform.localPosition = new Vector3(0, 50, 0);

        Button<PauseButton>("PauseButton", root, PausePos);
        Button<FreeBombButtonScript>("FreeBombButton", root, FreeBombPos).AddComponent<tk2dClippedSprite>();
        Button<PaidBombButtonScript>("PaidBombButton", root, PaidBombPos);

        var all = root.GetComponentsInChildren<Component>(true);
        foreach (var c in all)
            if (c.GetType().Assembly == typeof(PlayerControl).Assembly)
                Game.Fill(c, all);
        pause.SoundButton.AddComponent<tk2dUIItem>();
        pause.SoundButton.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>The screen point (for Input touches) the HUD camera shows at this world point.</summary>
    public static Vector2 ScreenPoint(Vector3 world)
    {
        var camera = GameObject.Find("HudCamera").GetComponent<Camera>();
        var c = camera.transform.position;
        return new Vector2(((world.x - c.x) / (camera.orthographicSize * camera.aspect) + 1) / 2 * Screen.width,
            ((world.y - c.y) / camera.orthographicSize + 1) / 2 * Screen.height);
    }

    /// <summary>A plain enemy prefab registered as Prefabs/Enemies/&lt;name&gt;: tag Enemy, EnemyLayer, a 4x1 collider,
    /// EnemyControl (resists 1, 10 collision damage, two Coin drops worth 5) and EnemySplineWalker.</summary>
    public static GameObject Enemy(string name, float health = 30, int score = 100)
    {
        var coin = EngineHost.Prefab("Coin", g =>
        {
            Body(g, 0.3f, true, PickupLayer);
            var c = g.AddComponent<CoinController>();
            c.Worth = 5;
            c.MagnetSpeed = 10;
        });
        var prefab = EngineHost.Prefab(name, g =>
        {
            g.tag = "Enemy";
            g.layer = EnemyLayer;
            g.AddComponent<MeshRenderer>();
            g.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
            var e = g.AddComponent<EnemyControl>();
            e.MaxHealth = health;
            e.ScorePoints = score;
            e.CollisionDamage = 10;
            e.Resists = new DamageResist { KineticResist = 1, BlastResist = 1, ThermalResist = 1, EMPResist = 1 };
            e.Fumes = new GameObject[0];
            e.CoinPrefab = coin;
            e.CoinsQuantity = 2;
            g.AddComponent<EnemySplineWalker>();
        });
        Resources.Register("Prefabs/Enemies/" + name, prefab);
        return prefab;
    }

    /// <summary>Places an enemy of that prefab from the pool, as the spawner does, on a spline of one point here
    /// (so it stands still).</summary>
    public static EnemyControl Place(GameObject prefab, Vector3 position)
    {
        var spline = new GameObject("Stay").AddComponent<CurvySpline>();
        spline.Add(position);
        var enemy = ObjectsCache.SharedObjectsCache.GetGameObject(prefab, position);
        enemy.GetComponent<EnemySplineWalker>().SetSplines(new List<EnemySpline> { new EnemySpline { Spline = spline, MovementParabolaCoeffs = new float[3] } });
        return enemy.GetComponent<EnemyControl>();
    }

    /// <summary>
    /// Prefabs/Weapons/ AssaultLaserBattery, DualPulseLaser, Plasmagun, VulcanCannon (shots "BlueShot":
    /// BluePlasmaBulletControl at 20 up), BeamLaser (PlayerBeamController: 0.1 s off, 1 s on) and BulletML
    /// (one BulletSourceScript firing "MLShot", a PlayerBulletMLBulletControl trigger).
    /// </summary>
    public static void RegisterWeapons()
    {
        var shot = EngineHost.Prefab("BlueShot", g =>
        {
            Body(g, 0.1f, false, PlayerShotLayer);
            g.AddComponent<tk2dSpriteAnimator>();
            g.AddComponent<BluePlasmaBulletControl>().Velocity = 20;
        });
        Gun<AssaultLaserBatteryWeaponControl>("AssaultLaserBattery", w => w.ProjectilePrefab = shot);
        Gun<DualPulseLaserWeaponControl>("DualPulseLaser", w => w.ProjectilePrefab = shot);
        Gun<PlasmagunWeaponControl>("Plasmagun", w => w.ProjectilePrefab = shot);
        Gun<VulcanCannonWeaponControl>("VulcanCannon", w => w.ProjectilePrefab = shot);
        var beam = EngineHost.Prefab("Beam", g =>
        {
            var sprite = new GameObject("Sprite");
            sprite.transform.parent = g.transform;
            sprite.AddComponent<MeshRenderer>();
            Add(g, "PlayerBeamController", new
            {
                Beam = sprite.AddComponent<tk2dSlicedSprite>(), OnTime = 1f, OffTime = 0.1f,
                BeamBlastPrefab = EngineHost.Prefab("BeamBlast"), BeamBase = EngineHost.Prefab("BeamBase"),
                BeamStartAnimation = EngineHost.Prefab("BeamStart", s => s.AddComponent<tk2dSpriteAnimator>())
            });
        });
        Gun<BeamLaserWeaponControl>("BeamLaser", w => w.BeamPrefab = beam);
        var bank = new BulletBank();
        bank.bullets.Add(new BulletBankEntry { name = "MLShot", prefab = EngineHost.Prefab("MLShot", g =>
        {
            Body(g, 0.1f, true, PlayerShotLayer);
            g.AddComponent<tk2dSpriteAnimator>();
            g.AddComponent<PlayerBulletMLBulletControl>();
        }) });
        Gun<BasePlayerBulletMLWeaponControl>("BulletML", w =>
        {
            var source = new GameObject("Source");
            source.transform.parent = w.transform;
            var s = source.AddComponent<BulletSourceScript>();
            s.bank = bank;
            s.enabled = false;
            w.Sources = new[] { s };
            w.bulletBank = bank;
            w.Names = new[] { "MLShot" };
            w.xmlFile1 = w.xmlFile2 = w.xmlFile3 = w.xmlFile4 = new TextAsset("<bulletml/>");
        });
    }

    /// <summary>Adds a component of a type by name (internal ones too) and sets these fields of it (private ones too).</summary>
    public static Component Add(GameObject g, string type, object fields)
    {
        var c = g.AddComponent(typeof(PlayerControl).Assembly.GetType(type));
        foreach (var p in fields.GetType().GetProperties())
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(p.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f == null)
                    continue;
                f.SetValue(c, p.GetValue(fields));
                break;
            }
        return c;
    }

    /// <summary>A Rigidbody2D with a box collider of that half size, on that layer.</summary>
    public static void Body(GameObject g, float half, bool trigger, int layer)
    {
        g.layer = layer;
        g.AddComponent<Rigidbody2D>();
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(half * 2, half * 2);
        box.isTrigger = trigger;
    }

    static void Gun<T>(string sprite, Action<T> setup) where T : BaseWeaponControl
    {
        Resources.Register("Prefabs/Weapons/" + sprite, EngineHost.Prefab(sprite, g => setup(g.AddComponent<T>())));
    }

    // A bomb with its BulletML source on it, firing "<name>Shot" (PlayerParticleBulletMLBulletControl, 50 kinetic).
    static GameObject Bomb(string name)
    {
        var bank = new BulletBank();
        bank.bullets.Add(new BulletBankEntry { name = name + "Shot", prefab = EngineHost.Prefab(name + "Shot", g =>
        {
            Body(g, 0.1f, true, PlayerShotLayer);
            g.AddComponent<tk2dSprite>();
            g.AddComponent<tk2dSpriteAnimator>();
            var shot = g.AddComponent<PlayerParticleBulletMLBulletControl>();
            shot.Particles = g.AddComponent<ParticleSystem>();
            shot.Damage = new BulletDamage { Kinetic = 50 };
        }) });
        return EngineHost.Prefab(name, g =>
        {
            g.AddComponent<BulletSourceScript>().bank = bank;
            var boom = g.AddComponent<BoomScript>();
            boom.Animator = g.AddComponent<tk2dSpriteAnimator>();
            boom.BoomFrames = 10;
            boom.BoomDelayFrames = 1;
        });
    }

    static GameObject Obj(string name, GameObject parent, Vector3 position = default(Vector3))
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = position;
        return g;
    }

    static void Spline(string name, GameObject root, params Vector3[] points)
    {
        Obj(name, root).AddComponent<CurvySpline>().Add(points);
    }

    static GameObject Button<T>(string name, GameObject root, Vector3 position) where T : Component
    {
        var g = Obj(name, root, position);
        g.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        g.AddComponent<T>();
        return g;
    }
}
