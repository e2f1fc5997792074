/*
 * Drives the gameplay scene frame by frame to check enemies. The spawner releases level entries by
 * level time, and walkers move them along named splines or leave them where they spawned. Kills
 * pay score and coins, and the killed enemies return to the pool. Enemy guns, bullet patterns,
 * beams and collisions cost the ship health. Each test loads a fresh scene through
 * GameplayScene.Load and then advances it only through EngineHost frames, so all timing is in
 * spawner level time or simulated seconds.
 */
using System.Linq;
using Pixelnest.BulletML;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Unity's FindObjectsOfType returns only active objects, so enemies sent back to the pool
    /// (deactivated) drop out of this list.
    /// </summary>
    static EnemyControl[] Alive() { return Object.FindObjectsOfType<EnemyControl>(); }

    /// <summary>
    /// Steps whole frames until the spawner's level time reaches the target, so it can overshoot by
    /// up to one frame; it ends only if LevelTime keeps advancing.
    /// </summary>
    static void RunUntilLevelTime(float time)
    {
        var spawner = Object.FindObjectOfType<EnemySpawner>();
        while (spawner.LevelTime < time)
            EngineHost.Frame();
    }

    [Fact]
    public void LevelEnemiesComeOnScheduleFlyTheirSplinesAndPayOnDeath()
    {
        // level1: scouts at 2 s on Spline1 (x -4) and 2.5 s on Spline2 (x 4), 10 units a second down from y 14.
        var player = GameplayScene.Load(file: "level1");
        // Just before the first entry at 2 s, nothing has spawned.
        RunUntilLevelTime(1.9f);
        Assert.Empty(Alive());
        // By 2.3 s only the 2 s scout exists; the 2.5 s one is not out yet.
        RunUntilLevelTime(2.3f);
        var first = Alive().Single();
        Assert.Equal("CorporationScout", first.name);
        Assert.Equal(-4, first.transform.position.x, 3);
        // About 0.3 s at 10 units a second from y 14 gives y 11; the range allows for frame steps.
        Assert.InRange(first.transform.position.y, 10, 12);
        RunUntilLevelTime(2.7f);
        // The 2.5 s scout is found as the one that is not the first.
        var second = Alive().Single(e => e != first);
        Assert.Equal(4, second.transform.position.x, 3);

        // The default enemy has 30 health and resist 1, so 30 kinetic kills it and TakeDamage
        // returns true.
        Assert.True(first.TakeDamage(new BulletDamage { Kinetic = 30 }));
        Assert.Equal(42, player.Score);
        // Each death drops CoinsQuantity, here 2, coins.
        Assert.Equal(2, Object.FindObjectsOfType<CoinController>().Length);
        // Steered under them, its shots flying up through them, the ship picks up both coins, worth 5 each.
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = GameplayScene.ScreenPoint(Vector3.zero) });
        // One frame registers the touch's start at the ship's position (0, 0) before it moves.
        EngineHost.Frame();
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = GameplayScene.ScreenPoint(new Vector3(-4, 0)) });
        // Dragging to x -4 puts the ship under the first scout's spot; 3 s lets the coins reach it
        // and the second scout finish its spline.
        EngineHost.RunFor(3);
        // Two coins worth 5 each give 10.
        Assert.Equal(10, player.Coins);
        Assert.False(first.gameObject.activeSelf);
        // The second leaves the end of its spline alive and goes back to the pool.
        Assert.False(second.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SpawnerReleasesEnemiesByTimeNegativeTimesAtOnce()
    {
        // The setup runs before the scene starts, so the spawner reads this list instead of Load's
        // empty one.
        GameplayScene.Load(setup: () => PlayerInfoBuffer.LevelData.Enemies =
            "[{'GroupId': 1, 'Prefab': 'AttackBoat', 'SpawnTime': 3, 'Splines': [{'Spline': 'Spline1', 'Repeat': false, 'MovementParabolaCoeffs': [0, 0, 1]}]}," +
            " {'GroupId': -1, 'Prefab': 'Piranha', 'SpawnTime': -2, 'Splines': [{'Spline': 'Spline2', 'Repeat': true, 'MovementParabolaCoeffs': [0, 0, 1]}]}," +
            " {'GroupId': 1, 'Prefab': 'PirateScoundrel', 'SpawnTime': 1, 'Splines': [{'Spline': 'BossSpline', 'Repeat': false, 'MovementParabolaCoeffs': [5, 5]}]}]");
        // The -2 s Piranha is out right after Load's two frames; the 1 s and 3 s entries are not.
        Assert.Equal(new[] { "Piranha" }, Alive().Select(e => e.name));
        RunUntilLevelTime(1.1f);
        // OrderBy makes the check independent of spawn order.
        Assert.Equal(new[] { "Piranha", "PirateScoundrel" }, Alive().Select(e => e.name).OrderBy(n => n));
        // Coefficients that are not three are zeros: it stays at its spline's start.
        Assert.Equal(new Vector3(-3, 8), Alive().Single(e => e.name == "PirateScoundrel").transform.position);
        RunUntilLevelTime(3.1f);
        // The 3 s boat joins while the repeating Piranha and the motionless scoundrel are still
        // alive.
        Assert.Equal(3, Alive().Length);
    }

    [Fact]
    public void AnEnemyWithoutSplinesStaysWhereItSpawnedAndHoldsNoLaterSpawnBack()
    {
        // One entry has an empty Splines array and the next has no Splines at all.
        GameplayScene.Load(setup: () => PlayerInfoBuffer.LevelData.Enemies =
            "[{'Prefab': 'AttackBoat', 'SpawnTime': 0.5, 'Splines': []}, {'Prefab': 'Piranha', 'SpawnTime': 0.5}," +
            " {'Prefab': 'PirateScoundrel', 'SpawnTime': 1, 'Splines': [{'Spline': 'Spline1', 'Repeat': false, 'MovementParabolaCoeffs': [0, 0, 1]}]}]");
        RunUntilLevelTime(1.1f);
        // Both splineless enemies spawn at 0.5 s, and the 1 s one still follows on time.
        Assert.Equal(new[] { "AttackBoat", "Piranha", "PirateScoundrel" }, Alive().Select(e => e.name).OrderBy(n => n));
        var boat = Alive().Single(e => e.name == "AttackBoat");
        // With no spline to walk, the boat keeps the position it was spawned at.
        Assert.Equal(new Vector3(0, 70), boat.transform.position);
        // Killed there, it goes back to the pool.
        Assert.True(boat.TakeDamage(new BulletDamage { Kinetic = 10000 }));
        // Five seconds gives the death handling time to finish before the pooled object is
        // checked.
        EngineHost.RunFor(5);
        Assert.False(boat.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    // The ship at (0, 0) under an enemy at (0, 5) that fires down, or one that rams it.
    [Theory]
    [InlineData("YellowShot")]
    [InlineData("BulletML")]
    [InlineData("Beam")]
    [InlineData("Ram")]
    public void EnemyFireAndRammingHurtTheShip(string attack)
    {
        // A hull with no weapons, so the ship never damages the enemy and its health stays at 100
        // unless it rams.
        var player = GameplayScene.Load(GameplayScene.Hull());
        var prefab = GameplayScene.Enemy("Gunner", 100);
        var gun = EngineHost.Prefab("RedLaser1");
        gun.transform.parent = prefab.transform;
        gun.transform.localPosition = new Vector3(0, -1);
        // The quaternion (0, 0, 1, 0) is a 180 degree turn about z, so the gun one unit below the
        // enemy points down at the ship.
        gun.transform.localRotation = new Quaternion(0, 0, 1, 0);
        if (attack == "YellowShot")
        {
            EngineHost.Prefab("RedLaser2").transform.parent = prefab.transform;
            prefab.transform.Find("RedLaser2").localPosition = new Vector3(0.3f, -1);
            var scoundrel = prefab.AddComponent<PirateScoundrelEnemyControl>();
            // Fires at 0.5 s intervals; each YellowShot deals 20 and moves at 10.
            scoundrel.Firerate = 0.5f;
            scoundrel.BulletPrefab = EngineHost.Prefab("YellowShot", b =>
            {
                GameplayScene.Body(b, 0.1f, false, GameplayScene.EnemyShotLayer);
                GameplayScene.Add(b, "YellowShotBulletControl", new { _damage = 20f, velocity = 10f });
            });
        }
        else if (attack == "BulletML")
        {
            var bank = new BulletBank();
            bank.bullets.Add(new BulletBankEntry { prefab = EngineHost.Prefab("EnemyShot", b =>
            {
                GameplayScene.Body(b, 0.1f, true, GameplayScene.EnemyShotLayer);
                GameplayScene.Add(b, "EnemyBulletMLBulletControl", new { _damage = 20f });
            }) });
            var source = gun.AddComponent<BulletSourceScript>();
            source.bank = bank;
            source.enabled = false;
            prefab.AddComponent<BaseEnemyBulletMLWeaponControl>().Sources = new[] { source };
        }
        else if (attack == "Beam")
        {
            gun.AddComponent<MeshRenderer>();
            // Beam on for 2 s and off for 0.1 s at 50 damage; the type is reached by name and its
            // fields are set through reflection.
            GameplayScene.Add(gun, "EnemyBeamBulletController", new
            {
                Beam = gun.AddComponent<tk2dSlicedSprite>(), OnTime = 2f, OffTime = 0.1f, _damage = 50f,
                BeamBlastPrefab = EngineHost.Prefab("Blast"), BeamBase = EngineHost.Prefab("Base"),
                BeamStartAnimation = EngineHost.Prefab("Start", a => a.AddComponent<tk2dSpriteAnimator>())
            });
        }
        // For Ram the enemy sits at y 0.5, so its 4 by 1 collider already overlaps the ship at the
        // origin.
        var enemy = GameplayScene.Place(prefab, new Vector3(0, attack == "Ram" ? 0.5f : 5));
        EngineHost.RunFor(1.2f);
        // From 300 health, the ship must have lost at least 10 and at most 100 in 1.2 s.
        Assert.InRange(player.Health, 200, 290);
        // Only ramming costs the enemy health, 20 here; shots, patterns and beams leave it at 100.
        Assert.Equal(attack == "Ram" ? 80 : 100, enemy.Health);
        Assert.Empty(EngineHost.Errors);
    }
}
