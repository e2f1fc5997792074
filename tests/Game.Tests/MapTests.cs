/*
 * Drives the level map, its level buttons and the play button through the shared Menu and Game
 * helpers, checking what each button shows and where each click leads. Each test logs in or resets
 * the game, makes the views it needs, runs one engine frame so they set themselves up, then acts
 * and asserts. Server-side state changes in one of two ways: real calls run to their end
 * (Menu.Win, Menu.Call), or keys merged into the client's copy with Menu.Local, which later
 * asserts read back. The level-button theory fixes how progress and paywall keys map to the lock
 * icons, the tint and the star matter marker.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Collects the level buttons the map spawned under its parent object, in child order; the
    /// asserts treat that order as level order, as the names and y positions confirm.
    /// </summary>
    static LevelStartButtonScript[] Buttons(MapScreenView map)
    {
        return map.ParentObject.GetComponentsInChildren<LevelStartButtonScript>();
    }

    [Fact]
    public void MapHasOneButtonPerLevelAndAnOpenLevelOpensThePreGameShop()
    {
        // A fresh account with the menu tutorial done has only the first level open, so the second
        // and third buttons start locked.
        var menu = Menu.LogIn().MainMenu;
        Game.Make<MenuTutorial>();
        var preGame = Game.Make<PreGameShopView>();
        var map = Menu.MapScreen();
        // One frame lets the map spawn its buttons from the prefab before they are read.
        EngineHost.Frame();
        var buttons = Buttons(map);
        Assert.Equal(new[] { "Outpost", "Asteroid Belt", "Pirate Nest" }, buttons.Select(b => b.LevelName.text));
        // Each button sits one Delta (-100, set by Menu.MapScreen) below the previous one, so
        // level i is at i * -100.
        Assert.Equal(new[] { 0f, -100f, -200f }, buttons.Select(b => b.transform.localPosition.y));
        Assert.Equal(new[] { false, true, true }, buttons.Select(b => b.LockSprite.activeSelf));
        // Only the third level is behind the paywall, and only the first level carries the star
        // matter marker.
        Assert.Equal(new[] { false, false, true }, buttons.Select(b => b.PaywallLockObj.activeSelf));
        Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.StarmatterSprite.activeSelf));
        // The content length spans from the first button to the last: two steps of 100.
        Assert.Equal(200, map.LevelScrollableArea.ContentLength);

        // Clicking a locked level leaves the pre-game shop hidden, while clicking the open first
        // level shows it and loads the play button with that level's file name and index.
        buttons[1].LevelStartButton.SimulateClick();
        Assert.Equal(PreGameShopWindowState.Hidden, menu.PreGameShopWindow);
        buttons[0].LevelStartButton.SimulateClick();
        Assert.Equal(PreGameShopWindowState.Shown, menu.PreGameShopWindow);
        Assert.Equal(0, preGame.transform.localPosition.y);
        Assert.Equal("level0", map.PlayButton.FileName);
        Assert.Equal(0, map.PlayButton.Level);

        // Switching to the map screen leaves the map animator's IsUp false, and the map's back
        // button returns to the start screen.
        menu.Screen = MainMenuScreen.MapScreen;
        Assert.False(map.GetComponent<Animator>().GetBool("IsUp"));
        map.BackButton.SimulateClick();
        Assert.Equal(MainMenuScreen.StartScreen, menu.Screen);
    }

    [Fact]
    public void MapSectionsExistOnlyAroundTheScrollPosition()
    {
        // No log-in here: the controller is driven only by its Areas list.
        Game.Reset();
        var map = Game.Make<MapController>(m =>
        {
            // Ten sections, each naming its prefab after its index.
            m.Areas = Enumerable.Range(0, 10).Select(i => new Area { Index = i, PrefabName = "Section" + i }).ToArray();
            m.ScrollableArea.contentContainer = new GameObject("Content");
        });
        EngineHost.Frame();
        // Ten sections of 22.8 units each give 228, and section i sits at -i * 22.8, as checked
        // below for section 5.
        Assert.Equal(228f, map.ScrollableArea.ContentLength, 3);
        // At the top of the scroll only sections 0 to 2 are spawned.
        Assert.Equal(new[] { 0, 1, 2 }, map.SpawnedAreas.Keys.OrderBy(k => k));

        // Scrolling to 0.55 spawns sections 3 to 7 and removes the earlier ones, so the container
        // holds exactly those five children.
        map.ScrollableArea.Value = 0.55f;
        EngineHost.Frame();
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, map.SpawnedAreas.Keys.OrderBy(k => k));
        Assert.Equal(5, map.ScrollableArea.contentContainer.transform.childCount);
        // A spawned section is an instance of its prefab, named the way Unity names clones.
        Assert.Equal("Section5(Clone)", map.SpawnedAreas[5].name);
        Assert.Equal(-5 * 22.8f, map.SpawnedAreas[5].transform.localPosition.y, 3);
    }

    [Fact]
    public void PaywallUnlockOpensThePaywalledLevel()
    {
        // Winning levels 0 and 1 opens level 2, the paywalled one, so only the paywall lock is
        // left on it.
        var menu = Menu.LogIn().MainMenu;
        Menu.Win(0);
        Menu.Win(1);
        var tutorial = Game.Make<MenuTutorial>();
        Game.Make<PlayerMenuView>(v => v.Tutorial = tutorial);
        var paywall = Game.Make<PaywallWindow>();
        var map = Menu.MapScreen();
        EngineHost.Frame();
        var level2 = Buttons(map)[2];
        Assert.True(level2.PaywallLockObj.activeSelf);

        // Clicking a paywalled level opens the paywall window at a price of 30 instead of the
        // pre-game shop.
        level2.LevelStartButton.SimulateClick();
        Assert.True(paywall._Animator.GetBool("Enabled"));
        Assert.Equal("30", paywall.Price.text);
        Assert.Equal(PreGameShopWindowState.Hidden, menu.PreGameShopWindow);
        // The window's animation event once it is shown.
        paywall.gameObject.SendMessage("SetActive");

        // The current balance is kept so it can be restored after the shortfall check.
        int starMatter = UserController.NetworkModel.PremiumCoins;
        // One short of the price of 30, so paying opens the goodies shop instead.
        Menu.Local("\"PremiumCoins\":29");
        paywall._PayButton.SimulateClick();
        Assert.Equal(GoodiesShopState.Shown, menu.GoodiesShopWindow);

        // With the balance restored the payment goes to the server, and the lock object hides only
        // when the reply arrives, so the test waits for that.
        Menu.Local("\"PremiumCoins\":" + starMatter);
        paywall._PayButton.SimulateClick();
        Assert.True(Game.RunUntil(() => !level2.PaywallLockObj.activeSelf));
        Assert.False(paywall._Animator.GetBool("Enabled"));
        // The account's Paywall value becomes 2, the level just unlocked, and 30 star matter are
        // spent.
        Assert.Equal(new[] { 2, starMatter - 30 }, new[] { UserController.NetworkModel.Paywall, UserController.NetworkModel.PremiumCoins });
        // The button loses its paywall tint and now opens the pre-game shop like any open level.
        Assert.Equal(Color.white, level2.LevelBackground.color);
        level2.LevelStartButton.SimulateClick();
        Assert.Equal(PreGameShopWindowState.Shown, menu.PreGameShopWindow);
    }

    /// <summary>
    /// Each row gives level, paywalled flag and account keys, then the expected lock, paywall lock,
    /// tint key and star matter marker. Level 2 with progress 1 and Paywall 0 shows both locks but
    /// takes the red tint, so the progress lock's tint wins over the blue paywall tint.
    /// </summary>
    [Theory]
    [InlineData(0, false, "\"ProgressLocation\":0", false, false, 'w', true)]
    [InlineData(1, false, "\"ProgressLocation\":0", true, false, 'r', false)]
    [InlineData(1, false, "\"ProgressLocation\":2", false, false, 'w', true)]
    [InlineData(0, false, "\"ProgressLocation\":2", false, false, 'w', false)]
    [InlineData(0, false, "\"ProgressLocation\":0,\"StarmatterToday\":50", false, false, 'w', false)]
    [InlineData(2, true, "\"ProgressLocation\":2,\"Paywall\":0", false, true, 'b', true)]
    [InlineData(2, true, "\"ProgressLocation\":2,\"Paywall\":2", false, false, 'w', true)]
    [InlineData(2, true, "\"ProgressLocation\":1,\"Paywall\":0", true, true, 'r', false)]
    public void LevelButtonShowsLockTintPaywallAndStarMatter(int level, bool paywalled, string account, bool locked, bool paywallLock, char tint, bool starMatter)
    {
        Menu.LogIn();
        // The keys are merged after log-in, so the button reads them when its level info is set.
        Menu.Local(account);
        var button = Game.Make<LevelStartButtonScript>();
        button.SetLevelInfo(level, "level" + level, "Level", "level" + level, paywalled, 30);

        // Each tint is the pair of background and border colours, in that order.
        var tints = new Dictionary<char, Color[]>
        {
            { 'w', new[] { Color.white, Color.white } },
            { 'r', new[] { new Color(0.2f, 0.1f, 0.1f), new Color(0.6f, 0.2f, 0.1f) } },
            { 'b', new[] { new Color(0.4f, 0.4f, 0.7f), new Color(0.15f, 0.2f, 0.75f) } },
        };
        Assert.Equal(tints[tint], new[] { button.LevelBackground.color, button.Borders.color });
        Assert.Equal(new[] { locked, paywallLock, starMatter }, new[] { button.LockSprite.activeSelf, button.PaywallLockObj.activeSelf, button.StarmatterSprite.activeSelf });
    }

    [Fact]
    public void PlayButtonStartsTheLevelInGameplay()
    {
        // The scroller is kept so its equipped hull can be compared with the one handed to
        // gameplay.
        var scroller = Menu.LogIn();
        Game.Make<MenuTutorial>();
        var play = Game.Make<PlayButtonView>(v =>
        {
            v.FileName = "level0";
            v.Level = 0;
        });
        EngineHost.Frame();

        // Starting takes one life: the five a new account shows (see
        // PlayerBarShowsTheAccountAndEveryUpdateOfIt) drop to four.
        play.PlayButton.SimulateClick();
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "Gameplay"));
        Assert.Equal(0, PlayerInfoBuffer.Level);
        Assert.Equal(60f, PlayerInfoBuffer.LevelData.MoveTimer);
        Assert.Same(scroller.Player.EquippedHull, PlayerInfoBuffer.Hull);
        Assert.Equal(4, UserController.NetworkModel.Lives);
        // Gameplay opens with time stopped.
        Assert.Equal(0f, Time.timeScale);
    }

    /// <summary>
    /// Rows give the level file, the level index, lives already spent on the server, the account
    /// keys merged afterwards, and the expected message key. The second row pairs a client count of
    /// one with five lives spent on the server and still expects the lives refusal.
    /// </summary>
    [Theory]
    [InlineData("level0", 0, 0, "\"Lives\":0", "LevelSelect_Error_InsufficientLives")]
    [InlineData("level0", 0, 5, "\"Lives\":1", "LevelSelect_Error_InsufficientLives")]
    [InlineData("level1", 1, 0, "\"Lives\":5", "LevelSelect_Error_PreviousNotCompleted")]
    [InlineData("nolevel", 0, 0, "\"Lives\":5", "Error_ConnectionFailed")]
    [InlineData("../Hulls", 0, 0, "\"Lives\":5", "LevelSelect_Error_FailedToLoadLevelInfo")]
    [InlineData("level0", 0, 0, "\"SocialId\":\"nobody\"", "Error_UnexpectedError")]
    [InlineData("level0", 0, 0, "\"GameId\":\"old\"", "Error_WrongGameID")]
    public void StartGameShowsTheMessageOfEachRefusal(string file, int level, int livesSpent, string account, string message)
    {
        var menu = Menu.LogIn().MainMenu;
        // Each turn starts a checkpoint on the server, as starting a level does, before the keys
        // below overwrite the client's copy.
        for (int i = 0; i < livesSpent; i++)
            Menu.Call((ok, error) => GameNetworkController.StartCheckpoint(0, false, ok, error));
        Menu.Local(account);

        // Twice: a refused start leaves the command ready for the next one.
        for (int i = 0; i < 2; i++)
        {
            menu.StartGame.Execute(new KeyValuePair<string, int>(file, level));
            Assert.True(Game.RunUntil(() => Menu.Boxes().Length > 0));
            Menu.AssertBox(message);
            // Every refusal hides the please-wait window again.
            Assert.Equal(PleaseWaitMessageState.Hidden, menu.PleaseWaitMessageWindow);
        }
        // No refusal leaves the menu scene.
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
