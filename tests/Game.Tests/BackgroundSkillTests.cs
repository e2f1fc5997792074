/*
 * Tests of gameplay setup: the background spawner building the level's layers, moving them and
 * starting the mission; the hull drawing its stats from buffered hull data and passive skills; and
 * the active skills' effect on shared fire-rate and bullet-speed multipliers. Layers resets the
 * game, registers layer prefabs, fills PlayerInfoBuffer.LevelData and runs one frame, so each
 * background test starts from a spawned scene and then advances frames with EngineHost. The tests
 * change statics such as BaseWeaponControl.FireEnabled and the two multipliers, which outlive a
 * test.
 */
using UnityEngine;
using Xunit;

public class BackgroundSkillTests
{
    // A background spawner over three layers (plain, clouds, tile map) of a level that lasts moveTimer seconds.
    static GameObject[] Layers(float moveTimer)
    {
        Game.Reset();
        // The three layer prefabs are registered under the paths the level data names; the map
        // prefab gets a tk2dTileMap whose renderData is a child object.
        Resources.Register("Bg/Stars", EngineHost.Prefab("Stars"));
        Resources.Register("Bg/Clouds", EngineHost.Prefab("Clouds"));
        Resources.Register("Bg/Map", EngineHost.Prefab("Map", g =>
        {
            var data = new GameObject("RenderData");
            data.transform.parent = g.transform;
            g.AddComponent<tk2dTileMap>().renderData = data;
        }));
        // Stars start 10 up and move down at 2, clouds at 4 and the map at 1; the enemy list is
        // empty.
        PlayerInfoBuffer.LevelData = new LevelData
        {
            MoveTimer = moveTimer,
            Enemies = "[]",
            Layers = new[]
            {
                new LayerData { PrefabPath = "Bg/Stars", StartOffset = new Vector3Double(0, 10), Speed = new Vector3Double(0, -2) },
                new LayerData { PrefabPath = "Bg/Clouds", Speed = new Vector3Double(0, -4) },
                new LayerData { PrefabPath = "Bg/Map", Speed = new Vector3Double(0, -1) },
            }
        };
        // Turned off here so the tests can see the spawner turn firing back on when the mission
        // starts.
        BaseWeaponControl.FireEnabled = false;
        new GameObject("Background").AddComponent<BackgroundSpawner>().Spawner = new GameObject("Spawner").AddComponent<EnemySpawner>();
        EngineHost.Frame();
        // The tile-map layer is looked up by its render data, which the tests expect to carry the
        // mover and to sit under Background.
        return new[] { GameObject.Find("Stars(Clone)"), GameObject.Find("Clouds(Clone)"), GameObject.Find("RenderData") };
    }

    static string Mover(GameObject layer)
    {
        // Names the type of the first MonoBehaviour on the layer, which the tests read as that
        // layer's mover.
        return layer.GetComponent<MonoBehaviour>().GetType().Name;
    }

    [Fact]
    public void TheSpawnerBuildsTheLevelLayersAndStartsTheMission()
    {
        var layers = Layers(100);
        // With the frame Layers ran, sixty frames pass; the asserted heights match one second of
        // movement: stars 10 - 2 = 8, clouds 0 - 4 = -4, map 0 - 1 = -1.
        EngineHost.RunFrames(59);

        Assert.True(BaseWeaponControl.FireEnabled);
        Assert.Equal("MissionStart", SoundManager.LastSFX);
        Assert.Equal(new[] { "BackgroundMover", "CloudMove", "BackgroundMover" }, System.Array.ConvertAll(layers, Mover));
        Assert.Equal(8f, layers[0].transform.position.y, 3);
        Assert.Equal(-4f, layers[1].transform.position.y, 3);
        Assert.Equal(-1f, layers[2].transform.position.y, 3);
        Assert.Equal("Background", layers[2].transform.parent.name);
    }

    [Fact]
    public void InTheLastFiftySecondsLayersStopButCloudsKeepDrifting()
    {
        var layers = Layers(50);
        // 12000 frames of 0.05 s are 600 s, far past the 50 s level, so the layers have reached
        // their stop.
        EngineHost.RunFrames(12000, 0.05f);
        float stars = layers[0].transform.position.y, clouds = layers[1].transform.position.y;
        // One more second: the stars keep their height while the clouds sink by 0.08, their speed
        // of 4 times 0.02.
        EngineHost.RunFrames(20, 0.05f);

        Assert.Equal(stars, layers[0].transform.position.y);
        Assert.Equal(4 * 0.02f, clouds - layers[1].transform.position.y, 2);
    }

    [Fact]
    public void TheHullTakesItsStatsFromPlayerInfoAndItsWeaponsFromTheirPlaces()
    {
        Game.Reset();
        PlayerInfoBuffer.Hull = new HullViewModel { MaxHealth = 200, Speed = 10 };
        Resources.Register("Prefabs/Weapons/Gun", EngineHost.Prefab("Gun", g => g.AddComponent<BaseWeaponControl>()));
        var ship = new GameObject("Ship");
        var info = ship.AddComponent<PlayerInfo>();
        var skills = ship.AddComponent<PassiveSkillInitialize>();
        // GetBuff returns an action that applies the named skill; HP1 and Speed1 are each applied
        // twice.
        skills.GetBuff("HP1")();
        skills.GetBuff("HP1")();
        skills.GetBuff("Speed1")();
        skills.GetBuff("Speed1")();
        // The weapon place pairs the gun's damage with multipliers, so the built gun deals 10 x
        // 1.5 = 15 kinetic and 4 x 0.5 = 2 thermal.
        info.Weapons.Add(new WeaponPlace("Prefabs/Weapons/Gun", new BulletDamage { Kinetic = 10, Thermal = 4 },
            new BulletDamage { Kinetic = 1.5f, Thermal = 0.5f }));
        var hull = new GameObject("Hull");
        hull.transform.parent = ship.transform;
        hull.AddComponent<tk2dSprite>();
        hull.AddComponent<HullControl>();
        EngineHost.Frame();

        // Speed 11.025 is 10 raised by 5% twice; health goes from 200 to 220, and there is no HP2
        // buff.
        Assert.Equal(220f, info.MaxHealth, 3);
        Assert.Equal(11.025f, info.MovementSpeed, 3);
        Assert.Null(skills.GetBuff("HP2"));
        Assert.Equal("center", hull.GetComponent<tk2dSprite>().SpriteName);
        var gun = hull.GetComponentsInChildren<BaseWeaponControl>();
        Assert.Single(gun);
        Assert.Equal(15f, gun[0].Damage.Kinetic);
        Assert.Equal(2f, gun[0].Damage.Thermal);
    }

    [Fact]
    public void ActiveSkillsChangeTheSharedMultipliersOnceUntilDisabled()
    {
        // Starting values are read first, because the multipliers are shared statics that another
        // test may have changed.
        float rate = BaseWeaponControl.FireRateMultiplier, velocity = BaseEnemyBulletController.VelocityMultipier;

        // Each activation and each disable returns true only the first time; both bonuses halve
        // their multiplier, and disabling restores the starting value.
        Assert.True(ActiveSkillHelperClass.ActivateFireRateBonus());
        Assert.False(ActiveSkillHelperClass.ActivateFireRateBonus());
        Assert.True(ActiveSkillHelperClass.ActivateSlowMoBonus());
        Assert.False(ActiveSkillHelperClass.ActivateSlowMoBonus());
        Assert.Equal(rate / 2, BaseWeaponControl.FireRateMultiplier);
        Assert.Equal(velocity / 2, BaseEnemyBulletController.VelocityMultipier);
        Assert.True(ActiveSkillHelperClass.DisableFireRateBonus());
        Assert.False(ActiveSkillHelperClass.DisableFireRateBonus());
        Assert.True(ActiveSkillHelperClass.DisableSlowMoBonus());
        Assert.False(ActiveSkillHelperClass.DisableSlowMoBonus());
        Assert.Equal(rate, BaseWeaponControl.FireRateMultiplier);
        Assert.Equal(velocity, BaseEnemyBulletController.VelocityMultipier);
    }
}
