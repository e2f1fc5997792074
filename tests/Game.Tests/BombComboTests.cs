/*
 * Gameplay tests of the free and paid bombs and of the kill combo. Each test loads a gameplay
 * scene through GameplayScene.Load, which returns the player. The tests place target enemies at
 * height 6 above the ship, fire bombs by touch or key press, and advance game time with
 * EngineHost. Bombs come from the shared object pool, so a bomb is live while its pooled object is
 * active, and ActiveBomb is how the tests see one fire and be released. Paid bombs are counted on
 * the server in UserController.NetworkModel, while the tutorial's bomb is counted on the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BombComboTests
{
    static GameObject ActiveBomb(string name)
    {
        // Searches the shared pool for an active object of that name; a bomb handed back to the
        // pool is inactive, so null means it was released.
        return ObjectsCache.SharedObjectsCache.Objects.Select(o => o.Value.GameObject).FirstOrDefault(g => g.name == name && g.activeSelf);
    }

    [Fact]
    public void TheFreeBombFiresFromItsButtonThenWaitsOutTheHullsCooldown()
    {
        var player = GameplayScene.Load(GameplayScene.Hull());
        var enemy = GameplayScene.Place(GameplayScene.Enemy("Target", 100), new Vector3(0, 6));
        var label = Object.FindObjectOfType<FreeBombButtonScript>().FreeBombTk2DTextMesh;
        Assert.Equal("+", label.text);
        // A touch at the free bomb button's screen point fires the bomb within one frame.
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = GameplayScene.ScreenPoint(GameplayScene.FreeBombPos) });
        EngineHost.Frame();
        // Firing stamps the use time, hangs the bomb on the player and raises the shield.
        float used = player.FreeBombLastUse;
        Assert.Equal(Time.time, used, 3);
        Assert.Same(player.transform, ActiveBomb("Bomb").transform.parent);
        Assert.True(player.ShieldGameObject.activeSelf);
        player.TakeDamage(100);
        Assert.Equal(300, player.Health);

        EngineHost.RunFor(10);
        // The bomb's one shot leaves the ship and hits the enemy above it.
        Assert.Equal(50, enemy.Health);
        Assert.Null(ActiveBomb("Bomb"));
        Assert.False(player.ShieldGameObject.activeSelf);
        // The label now counts down the cooldown. B pressed then is ignored: after 10.1 more
        // seconds the label shows + again with no new use, and only the later press fires.
        Assert.Equal("10", label.text);
        Input.PressKey(KeyCode.B);
        EngineHost.RunFor(10.1f);
        Assert.Equal(used, player.FreeBombLastUse);
        Assert.Equal("+", label.text);
        Game.Press(KeyCode.B);
        Assert.NotEqual(used, player.FreeBombLastUse);
    }

    [Fact]
    public void ABombWithNoBoomDelayGoesOffCleanlyAndItsFinishAnimationReleasesItOnce()
    {
        var player = GameplayScene.Load(GameplayScene.Hull());
        var boom = Resources.Load<GameObject>("Prefabs/Bombs/Bomb").GetComponent<BoomScript>();
        // Changes the BoomScript on the pooled prefab itself; the finish clip's 30 frames at the
        // clip's default 30 fps last one second.
        boom.BoomDelayFrames = 0;
        boom.FinishAnimation = "Finish";
        boom.Animator.Library = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { name = "Finish", frames = new tk2dSpriteAnimationFrame[30] } } };
        Game.Press(KeyCode.B);
        Assert.Empty(EngineHost.Errors);
        // Ten boom frames, then the one-second finish animation; the bomb goes back to the pool when it ends.
        EngineHost.RunFor(0.5f);
        // Half a second in, the completion handler is registered once, so the bomb is released
        // only once.
        Assert.Single(ActiveBomb("Bomb").GetComponent<tk2dSpriteAnimator>().AnimationCompleted.GetInvocationList());
        EngineHost.RunFor(1);
        Assert.Null(ActiveBomb("Bomb"));
    }

    [Fact]
    public void EachPaidBombKillsTheEnemiesAndReachesTheServerTheLastOneTooThenTheShopOpens()
    {
        var player = GameplayScene.Load(GameplayScene.Hull());
        EngineHost.RunFor(1);
        // The player starts with 3 paid bombs on the server.
        Assert.Equal(3, UserController.NetworkModel.Bombs);
        for (int left = 2; left >= 0; left--)
        {
            var enemy = GameplayScene.Place(GameplayScene.Enemy("Target", 1000), new Vector3(0, 6));
            // The last one flies in a formation: a parent that is no boss.
            if (left == 0)
                enemy.transform.parent = new GameObject("Formation").transform;
            // After PaidBombAllowUse turns true again, the server count is one lower each round.
            Game.Press(KeyCode.N);
            Assert.NotNull(ActiveBomb("PaidBomb"));
            Assert.True(Game.RunUntil(() => player.PaidBombAllowUse));
            Assert.Equal(left, UserController.NetworkModel.Bombs);
            EngineHost.RunFor(1);
            Assert.True(enemy.Dead);
        }
        Assert.Equal("0", Object.FindObjectOfType<PaidBombButtonScript>().PaidBombTk2DTextMesh.text);
        // With none left, a press opens the bombs shop and pauses time.
        Game.Press(KeyCode.N);
        Assert.True(GameplayBombsShop.Instance.IsShown);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheTutorialsPaidBombIsSpentLocallyOnLevelMinusOne()
    {
        var player = GameplayScene.Load(GameplayScene.Hull(), -1);
        EngineHost.RunFor(1);
        // What the tutorial's paid-bomb phrase does.
        Object.FindObjectOfType<GameplayTutorialDialogs>().PaidBombButton.gameObject.SetActive(true);
        // One tutorial bomb: firing spends it on the player, leaves firing allowed and leaves the
        // server count at 3.
        player.TutorialPaidBomb = 1;
        Game.Press(KeyCode.N);
        Assert.NotNull(ActiveBomb("PaidBomb"));
        Assert.Equal(0, player.TutorialPaidBomb);
        Assert.True(player.PaidBombAllowUse);
        Assert.Equal(3, UserController.NetworkModel.Bombs);
    }

    [Fact]
    public void KillsBuildTheComboWithItsBannerAndScoreUntilItLapses()
    {
        var player = GameplayScene.Load(GameplayScene.Hull());
        var prefab = GameplayScene.Enemy("Target", 10);
        // Each of ten 10-health enemies dies to 10 kinetic damage, raising the combo to 10.
        for (int i = 0; i < 10; i++)
            GameplayScene.Place(prefab, new Vector3(0, 6)).TakeDamage(new BulletDamage { Kinetic = 10 });
        EngineHost.Frame();
        var combo = Object.FindObjectOfType<Combo>();
        Assert.Equal("x10", combo.GetComponent<tk2dTextMesh>().text);
        Assert.Equal("Combo!", combo.CombophraseText.text);
        Assert.True(combo.ComboPhraseTransform.GetComponent<Animator>().GetBool("RollTime"));
        Assert.True(combo.Particles1.gameObject.activeSelf);
        // 100 points times 0.4 plus a fiftieth of the combo: 42 + 44 + ... + 60.
        Assert.Equal(510, player.Score);
        // After 3.6 s with no kills the combo lapses back to x0.
        EngineHost.RunFor(3.6f);
        Assert.Equal("x0", combo.GetComponent<tk2dTextMesh>().text);
    }

    [Fact]
    public void AGoneComboNoLongerTakesTheMusicsBossBanner()
    {
        // The level holds a boss from LevelEndTests; the Combo object is destroyed before the
        // music player raises its banner.
        GameplayScene.Load(GameplayScene.Hull(), 1, null, () => PlayerInfoBuffer.LevelData.Enemies = LevelEndTests.Boss(0.5f));
        int banner = -1;
        Object.FindObjectOfType<MusicPlayer>().ComboTextAction += type => banner = type;
        Object.Destroy(Object.FindObjectOfType<Combo>().gameObject);
        EngineHost.RunFor(1);
        // The banner still reaches the MusicPlayer listener as type 3, and nothing logs an error.
        Assert.Equal(3, banner);
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(9, "")]
    [InlineData(10, "Combo!")]
    [InlineData(25, "Super Combo!")]
    [InlineData(50, "Brutal Combo!")]
    public void ComboBannersComeAtTenTwentyFiveAndFifty(int hits, string banner)
    {
        var player = GameplayScene.Load(GameplayScene.Hull());
        // ComboPlus is called directly, with no kills; the banner text is read before any frame
        // and the count after one.
        for (int i = 0; i < hits; i++)
            player.ComboPlus();
        var combo = Object.FindObjectOfType<Combo>();
        Assert.Equal(banner, combo.CombophraseText.text);
        EngineHost.Frame();
        Assert.Equal("x" + hits, combo.GetComponent<tk2dTextMesh>().text);
        // The counter's scale grows by 0.018 per hit: 25 hits give 1.45 and 50 give 1.9.
        Assert.Equal(1 + 0.018f * hits, combo.transform.localScale.x, 4);
    }
}
