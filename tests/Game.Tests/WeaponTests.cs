using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    [Theory]
    [InlineData("AssaultLaserBattery", 1)]
    [InlineData("DualPulseLaser", 1)]
    [InlineData("Plasmagun", 3)]
    [InlineData("VulcanCannon", 1)]
    [InlineData("BeamLaser", 1)]
    [InlineData("BulletML", 1)]
    public void EachWeaponFiresFromTheShipAndHurtsTheEnemyAbove(string weapon, int slots)
    {
        var hull = GameplayScene.Hull(Enumerable.Repeat(GameplayScene.Weapon(weapon), slots).ToArray());
        GameplayScene.Load(hull);
        var enemy = GameplayScene.Place(GameplayScene.Enemy("Target", 1000), new Vector3(0, 6));
        EngineHost.RunFor(2);
        Assert.InRange(enemy.Health, 500, 990);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void WithoutAMiddleAnchorTheAssaultLaserBatterysRightShotLeavesTheRightSide()
    {
        var player = GameplayScene.Load(GameplayScene.Hull(GameplayScene.Weapon("AssaultLaserBattery")));
        Object.Destroy(player.MiddleAnchor.gameObject);
        EngineHost.Frame();
        var shots = ObjectsCache.SharedObjectsCache.Objects.Where(o => o.Key == "BlueShot").Select(o => o.Value.GameObject);
        foreach (var shot in shots.ToList())
            ObjectsCache.SharedObjectsCache.DisableObject(shot);
        EngineHost.RunFor(0.5f);
        // The centre shot one unit left of the weapon, the side shots 0.7 to either side.
        var xs = shots.Where(s => s.activeSelf).Select(s => s.transform.position.x);
        Assert.Equal(new[] { -1f, -0.7f, 0.7f }, xs.Select(x => (float)System.Math.Round(x, 3)).Distinct().OrderBy(x => x));
    }

    // Effective damage is each type times its resist; the effective share of the raw total picks the hit
    // flash: above a half red, above a quarter orange, else yellow.
    [Theory]
    [InlineData(10, 0, 0, 0, 1, 1, 1, 1, 90, "Red")]
    [InlineData(10, 0, 0, 0, 0.5f, 1, 1, 1, 95, "Orange")]
    [InlineData(10, 10, 0, 0, 0.5f, 0.2f, 1, 1, 93, "Orange")]
    [InlineData(0, 10, 0, 0, 1, 0.25f, 1, 1, 97.5f, "Yellow")]
    [InlineData(0, 0, 10, 20, 1, 1, 0.2f, 0, 98, "Yellow")]
    public void DamageIsScaledByTheEnemysResists(float kinetic, float blast, float thermal, float emp,
        float kineticResist, float blastResist, float thermalResist, float empResist, float health, string flash)
    {
        Game.Reset();
        var prefab = GameplayScene.Enemy("Target", 100);
        var e = prefab.GetComponent<EnemyControl>();
        e.Resists = new DamageResist { KineticResist = kineticResist, BlastResist = blastResist, ThermalResist = thermalResist, EMPResist = empResist };
        e.HitMaterialRed = new Material { name = "Red" };
        e.HitMaterialOrange = new Material { name = "Orange" };
        e.HitMaterialYellow = new Material { name = "Yellow" };
        var enemy = GameplayScene.Place(prefab, Vector3.zero);

        enemy.TakeDamage(new BulletDamage { Kinetic = kinetic, Blast = blast, Thermal = thermal, EMP = emp });
        Assert.Equal(health, enemy.Health, 3);
        Assert.Equal(flash, enemy.GetComponent<Renderer>().material.name);
        EngineHost.RunFor(0.2f);
        Assert.Null(enemy.GetComponent<Renderer>().material);
    }

    [Fact]
    public void ThePoolHandsReleasedBulletsAndEnemiesOutAgain()
    {
        GameplayScene.Load(GameplayScene.Hull(GameplayScene.Weapon("DualPulseLaser")));
        var prefab = GameplayScene.Enemy("Target", 50);
        var enemy = GameplayScene.Place(prefab, new Vector3(0, 3));
        EngineHost.RunFor(3);

        // Five hits of 10 kill it; it shrinks, falls for 0.25 s and goes back to the pool. Thirty shots were
        // fired, each back in the pool when it hit the enemy or the top of the screen; several fly at once.
        Assert.False(enemy.gameObject.activeSelf);
        var shots = ObjectsCache.SharedObjectsCache.Objects.Where(o => o.Key == "BlueShot").Select(o => o.Value.GameObject).ToList();
        Assert.InRange(shots.Count, 2, 12);
        Assert.InRange(shots.Count(s => s.activeSelf), 2, 12);
        var again = GameplayScene.Place(prefab, new Vector3(0, 3));
        Assert.Same(enemy, again);
        Assert.Equal(50, again.Health);
        Assert.Equal(new Vector3(1, 1, 1), again.transform.localScale);
        Assert.True(again.GetComponent<Collider2D>().enabled && again.GetComponent<Renderer>().enabled);
        EngineHost.RunFor(3);
        Assert.False(again.gameObject.activeSelf);
        Assert.InRange(ObjectsCache.SharedObjectsCache.Objects.Count(o => o.Key == "BlueShot"), 2, 12);
    }
}
