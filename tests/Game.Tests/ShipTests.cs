/*
 * Checks the player ship in a loaded gameplay scene: the weapons and health it takes from the
 * equipped hull, the HUD, touch steering, death and revive, low-health effects, repairs and coins.
 * Tests call TakeDamage, set touches, spawn pickups and coins through the shared objects cache and
 * run engine time, then read the ship, the HUD's HP component or the account on the server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests
{
    static Vector2 At(Vector3 world) { return GameplayScene.ScreenPoint(world); }

    /// <summary>
    /// Looked up on each use, so it finds the HUD of whichever scene is loaded.
    /// </summary>
    static HP Hud { get { return Object.FindObjectOfType<HP>(); } }

    [Fact]
    public void TheShipCarriesTheChosenHullsWeaponsAndTheHudShowsItsState()
    {
        // The new account's equipped hull: two front slots of the Vulcan Cannon, a rear Dual Pulse Laser.
        var player = GameplayScene.Load();
        var hull = PlayerInfoBuffer.Hull;
        var vulcan = player.GetComponentsInChildren<VulcanCannonWeaponControl>().Single();
        Assert.Equal(2, vulcan.Count);
        Assert.Equal(hull.EquippedFrontWeapons[0].Firerate, vulcan.FireRate);
        Assert.Equal(hull.EquippedFrontWeapons[0].Damage, vulcan.Damage);
        Assert.Equal(1, player.GetComponentsInChildren<DualPulseLaserWeaponControl>().Single().Count);
        Assert.Equal(hull.MaxHealth, player.Health);

        // A quarter of MaxHealth leaves the bar clipped at 0.75; the coin spawned on the ship
        // counts within the 0.5 s run, and the Target enemy's 5 health is used up by 5 kinetic
        // damage.
        player.TakeDamage(hull.MaxHealth / 4);
        ObjectsCache.SharedObjectsCache.GetGameObject(Resources.Load<GameObject>("Prefabs/Enemies/AttackBoat").GetComponent<EnemyControl>().CoinPrefab, player.transform.position);
        GameplayScene.Place(GameplayScene.Enemy("Target", 5), new Vector3(-4, 8)).TakeDamage(new BulletDamage { Kinetic = 5 });
        EngineHost.RunFor(0.5f);
        Assert.Equal(0.75f, Hud.Healthbar.clipTopRight.x, 3);
        Assert.Equal("5", Hud.Coins.text);
        Assert.Equal("42", Hud.XP.text);
    }

    [Fact]
    public void TouchSteersTheShipWithinThePlayAreaAndHudButtonsTakeTheirTouch()
    {
        var player = GameplayScene.Load(GameplayScene.Hull());
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = At(new Vector3(1, -1)) });
        EngineHost.Frame();
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = At(new Vector3(4, 1)) });
        EngineHost.RunFor(0.5f);
        // The drag from (1, -1) to (4, 1) is an offset of (3, 2), and the ship ends at (3, 2), not
        // at the finger's (4, 1).
        Assert.Equal("(3.0, 2.0, 0.0)", player.transform.position.ToString());

        // Dragged past the right edge, the ship stops at x = 7.
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = At(new Vector3(12, 1)) });
        EngineHost.RunFor(0.5f);
        Assert.Equal("(7.0, 2.0, 0.0)", player.transform.position.ToString());

        // A new finger on the pause button pauses and does not take the ship.
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Ended });
        EngineHost.Frame();
        // Finger 1 is lifted first so the pause touch comes as a new finger; after Resume,
        // dragging that finger leaves the ship at (7, 2).
        Input.SetTouches(new Touch { fingerId = 2, phase = TouchPhase.Began, position = At(GameplayScene.PausePos) });
        EngineHost.Frame();
        Assert.True(PauseMenu.Instance.IsShown);
        Assert.Equal(0, Time.timeScale);
        PauseMenu.Instance.ResumeButton.SimulateClick();
        Input.SetTouches(new Touch { fingerId = 2, phase = TouchPhase.Moved, position = At(new Vector3(0, 0)) });
        EngineHost.RunFor(0.5f);
        Assert.Equal("(7.0, 2.0, 0.0)", player.transform.position.ToString());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeathOffersTheReviveWhichTheServerSellsOrTheLoseWindow(bool revive)
    {
        var player = GameplayScene.Load(GameplayScene.Hull());
        // 300 damage takes this hull's whole 300; TakeDamage returns true for that hit and false
        // for the next one on the dead ship.
        Assert.True(player.TakeDamage(300));
        Assert.False(player.TakeDamage(10));
        EngineHost.RunFor(1.8f);
        Assert.True(ReviveMenu.Instance.IsShown);
        Assert.Equal(0, Time.timeScale);

        int starMatter = UserController.NetworkModel.PremiumCoins;
        (revive ? ReviveMenu.Instance.ReviveButton : ReviveMenu.Instance.CancelButton).SimulateClick();
        Assert.True(Game.RunUntil(() => !ReviveMenu.Instance.IsShown));
        if (revive)
        {
            // Reviving costs 10 premium coins on the server and restores the full 300; the 100
            // damage right after leaves health at 300.
            Assert.Equal(starMatter - 10, UserController.NetworkModel.PremiumCoins);
            Assert.Equal(300, player.Health);
            player.TakeDamage(100);
            Assert.Equal(300, player.Health);
        }
        else
        {
            Assert.True(WinFailWindow.FailScreen.IsShown);
            Assert.True(player.Dead);
        }
    }

    // Hull MaxHealth 300: low at 100 and below, very low at 30 and below; a repair pickup adds 45.
    [Theory]
    [InlineData(new[] { 200f }, false, 1, true, false)]
    [InlineData(new[] { 199f }, false, -1, false, false)]
    [InlineData(new[] { 280f }, false, 2, false, true)]
    [InlineData(new[] { 200f, 70f }, false, 2, true, true)]
    [InlineData(new[] { 280f }, true, 1, true, false)]
    [InlineData(new[] { 200f }, true, 0, false, false)]
    public void LowHealthStagesFollowTheHullsThirdAndTenth(float[] hits, bool repair, int color, bool fire, bool alarm)
    {
        // Worked through the cases: 200 damage leaves 100, low, so yellow (index 1) with fire; 199
        // leaves 101, white; 280 leaves 20, red with full fire and alarm; 200 then 70 leaves 30,
        // also red; 280 then the repair's 45 gives 65, yellow; 200 then 45 gives 145, green (index
        // 0) with no fire.
        var player = GameplayScene.Load(GameplayScene.Hull());
        foreach (var hit in hits)
            player.TakeDamage(hit);
        if (repair)
        {
            var pickup = EngineHost.Prefab("Repair", g =>
            {
                GameplayScene.Body(g, 0.3f, true, GameplayScene.PickupLayer);
                g.AddComponent<HealControl>().Heal = 1;
            });
            ObjectsCache.SharedObjectsCache.GetGameObject(pickup, player.transform.position);
            EngineHost.RunFor(0.1f);
        }
        var colors = new[] { new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 0) };
        Assert.Equal(color < 0 ? Color.white : colors[color], Hud.Healthbar.color);
        Assert.Equal(fire, player.Fireobject.activeSelf);
        Assert.Equal(alarm, player.FullFireobject.activeSelf);
        Assert.Equal(alarm, player.Alarmsource.gameObject.activeSelf);
        // The armour sound plays just in the low stage, when fire shows and the alarm does not.
        Assert.Equal(fire && !alarm, player.ArmorSource.gameObject.activeSelf);
    }

    [Fact]
    public void ARepairWithExtraHealthHealsUpToTwiceTheHull()
    {
        // The local model's ExtraHealth flag doubles the 300-point hull to 600; the repair's 45 on
        // the 580 left after 20 damage stops at 600.
        var player = GameplayScene.Load(GameplayScene.Hull(), 1, null, () => Menu.Local("\"ExtraHealth\":true"));
        Assert.Equal(600, player.Health);
        player.TakeDamage(20);
        var pickup = EngineHost.Prefab("Repair", g =>
        {
            GameplayScene.Body(g, 0.3f, true, GameplayScene.PickupLayer);
            g.AddComponent<HealControl>().Heal = 1;
        });
        ObjectsCache.SharedObjectsCache.GetGameObject(pickup, player.transform.position);
        EngineHost.RunFor(0.1f);
        Assert.Equal(600, player.Health);
    }

    // Coins fall at the ship from 4 up (or from 3 to its right, where only the magnet brings them) and count
    // their worth 5 times 1 below level 3, 3 below 7, 6 below 10, else 24.
    [Theory]
    [InlineData(1, 0, false, 5)]
    [InlineData(5, 0, false, 15)]
    [InlineData(12, 0, false, 120)]
    [InlineData(1, 3, false, 0)]
    [InlineData(8, 3, true, 30)]
    [InlineData(-1, 0, true, 5)]
    public void CoinsCountWithTheLevelAndTheMagnetBringsThem(int level, float x, bool magnet, int coins)
    {
        // Worked through the cases: level 1 gives 5 × 1 = 5, level 5 gives 5 × 3 = 15, level 12
        // gives 5 × 24 = 120, level 8 gives 5 × 6 = 30, and level -1 counts as below 3, giving 5;
        // the coin at x = 3 counts only with the magnet.
        var player = GameplayScene.Load(GameplayScene.Hull(), level);
        if (magnet)
        {
            bool bought = false;
            // The magnet is bought from the server, whose answer comes in real time, so frames run
            // until the callback sets the flag.
            Assets.Scripts.Base.Network.GameNetworkController.BuyCoinMagnet(() => bought = true);
            Assert.True(Game.RunUntil(() => bought));
        }
        var coin = Resources.Load<GameObject>("Prefabs/Enemies/AttackBoat").GetComponent<EnemyControl>().CoinPrefab;
        ObjectsCache.SharedObjectsCache.GetGameObject(coin, new Vector3(x, 4));
        EngineHost.RunFor(2);
        Assert.Equal(coins, player.Coins);
    }
}
