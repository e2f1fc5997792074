/*
 * Plays the end of a level: a two-phase boss whose health bar follows the live phase, a death
 * sequence that warps the ship out and shows the win window, and server reporting that holds the
 * Continue button back. Continue then shows an ad before the main menu. Other tests cover the
 * tutorial's lose window and the daily star matter a win pays by progress tier. Boss registers the
 * boss prefab and returns the one-entry enemy list that a Load setup assigns.
 */
using System.Collections.Generic;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
    /// <summary>
    /// Registers Prefabs/Enemies/Boss: a BossController with two phases of 100 health flying BossSpline, and
    /// FirstBossDeath. Returns the level's enemy list: that boss at the given second.
    /// </summary>
    public static string Boss(float time)
    {
        Resources.Register("Prefabs/Enemies/Boss", EngineHost.Prefab("Boss", g =>
        {
            var boss = g.AddComponent<BossController>();
            // Both phases walk BossSpline, repeating, with coefficients 0, 0, 3; the text asset
            // holds one such JSON object per phase.
            var phase = "{\"JsonSplines\":[{\"Spline\":\"BossSpline\",\"Repeat\":true,\"MovementParabolaCoeffs\":[0,0,3]}]}";
            boss.PhasesSplines = new TextAsset("[" + phase + "," + phase + "]");
            boss.PhaseObjects = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                var part = new GameObject("Phase" + i);
                part.transform.parent = g.transform;
                part.AddComponent<MeshRenderer>();
                part.AddComponent<BoxCollider2D>();
                var e = part.AddComponent<EnemyControl>();
                e.MaxHealth = 100;
                // Only kinetic resist is set, the only damage these tests deal.
                e.Resists = new DamageResist { KineticResist = 1 };
                e.Fumes = new GameObject[0];
                part.AddComponent<EnemySplineWalker>();
                boss.PhaseObjects.Add(part);
            }
            g.AddComponent<FirstBossDeath>();
        }));
        // The boss entry itself carries no splines; its phase objects walk the ones above.
        return "[{\"Prefab\":\"Boss\",\"SpawnTime\":" + time + ",\"Splines\":[]}]";
    }

    [Fact]
    public void TheBossPhasesEndTheLevelAndTheWinIsReportedBeforeTheAdLeadsToTheMenu()
    {
        // The setup runs before the scene starts: it starts level 1's checkpoint through
        // GameNetworkController and puts the boss at 1 s.
        var player = GameplayScene.Load(GameplayScene.Hull(), 1, null, () =>
        {
            Menu.Win(0);
            Menu.Call((ok, error) => GameNetworkController.StartCheckpoint(1, false, ok, error));
            PlayerInfoBuffer.LevelData.Enemies = Boss(1);
        });
        new GameObject("Ads").AddComponent<AdManager>();
        new GameObject("GameplayAds").AddComponent<GameplayAds>();
        // adShown stays null until AdManager reports a finished ad, so the final check fails if no
        // ad ran.
        bool? adShown = null;
        System.Action<bool> seen = shown => adShown = shown;
        AdManager.OnAdFinished += seen;
        EngineHost.RunFor(1.1f);

        var hp = Object.FindObjectOfType<HP>();
        var phases = Object.FindObjectOfType<BossController>().PhaseObjects.ConvertAll(p => p.GetComponent<EnemyControl>());
        // After the spawn at 1 s, the bar tracks the first phase.
        Assert.Same(phases[0], hp.BossRef);
        Assert.True(hp.BossHealthBar.gameObject.activeSelf);
        phases[0].TakeDamage(new BulletDamage { Kinetic = 25 });
        EngineHost.Frame();
        // 25 of 100 health gone leaves the bar clipped to 0.75.
        Assert.Equal(0.75f, hp.BossHealthBar.clipTopRight.x, 3);

        // 100 more kills the first phase, which has 75 left; that deactivates it and moves the bar
        // to the second phase with a grey back.
        phases[0].TakeDamage(new BulletDamage { Kinetic = 100 });
        Assert.False(phases[0].gameObject.activeSelf);
        Assert.Same(phases[1], hp.BossRef);
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), hp.BossHealthBack.color);

        // The last phase starts the death sequence: 6 s to the warp out, 6 s more to the win window.
        phases[1].TakeDamage(new BulletDamage { Kinetic = 100 });
        // 11.9 s is just short of the 6 + 6 s sequence, so the window is not up yet.
        EngineHost.RunFor(11.9f);
        var win = WinFailWindow.WinScreen;
        Assert.False(win.IsShown);
        Assert.True(Game.RunUntil(() => win.IsShown));
        Assert.Equal(0f, Time.timeScale);
        // The warp has carried the ship above y 20, past the top collider at 15.
        Assert.True(player.transform.position.y > 20);
        Assert.Equal(70, UserController.NetworkModel.PremiumCoins);
        Assert.False(win.ContinueButtonUiItem.enabled);

        // Continue is enabled once the win has been reported.
        Assert.True(Game.RunUntil(() => win.ContinueButtonUiItem.enabled));
        Assert.Equal(70, UserController.NetworkModel.PremiumCoins);
        // ProgressLocation moves on to 2 after winning level 1.
        Assert.Equal(2, UserController.NetworkModel.ProgressLocation);
        Assert.Equal("20/50", win.Starmatter.text);
        win.ContinueButtonUiItem.SimulateClick();
        EngineHost.Frame();
        AdManager.OnAdFinished -= seen;
        // Continue showed an ad before the main menu loaded.
        Assert.True(adShown);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheTutorialsResultWindowLetsThePlayerGoOnAtOnce()
    {
        // Level -1 is the tutorial.
        GameplayScene.Load(GameplayScene.Hull(), -1);
        Shop.ShowLoseWindow();
        Assert.True(WinFailWindow.FailScreen.ContinueButtonUiItem.enabled);
        Assert.Equal(Color.white, WinFailWindow.FailScreen.ContinueButtonSprite.color);
    }

    // A win pays min(max - today, limit) where the lower of Paywall and ProgressLocation picks the tier
    // (<3: 10 of 50 a day, <7: 15/75, <10: 25/125, else 40/200), and only on the furthest level or the one
    // before it.
    [Theory]
    [InlineData(0, 1, 45, 1, 5)]
    [InlineData(0, 2, 0, 0, 0)]
    [InlineData(3, 8, 0, 8, 15)]
    [InlineData(8, 5, 70, 5, 5)]
    [InlineData(7, 9, 0, 9, 25)]
    [InlineData(10, 12, 190, 12, 10)]
    [InlineData(10, 12, 0, 11, 40)]
    [InlineData(3, 3, 75, 3, 0)]
    public void AWinPaysTheStarMatterOfTheProgressTier(int paywall, int progress, int today, int level, int earned)
    {
        // Row (3, 8, 0, 8, 15): min(3, 8) = 3 picks the 15-of-75 tier, level 8 is the furthest,
        // and min(75 - 0, 15) = 15. Row (0, 2, 0, 0, 0) pays nothing, since level 0 is neither 2
        // nor 1.
        GameplayScene.Load(GameplayScene.Hull(), level);
        // Premium coins start at 100, so the gain is read as the difference.
        Menu.Local("\"Paywall\":" + paywall + ",\"ProgressLocation\":" + progress + ",\"StarmatterToday\":" + today + ",\"PremiumCoins\":100");
        Shop.ShowWinWindow();
        Assert.Equal(100 + earned, UserController.NetworkModel.PremiumCoins);
        // The daily counter grows by the same amount; in the row with 190 today, adding 10 reaches
        // the 200 cap.
        Assert.Equal(today + earned, UserController.NetworkModel.StarmatterToday);
    }
}
