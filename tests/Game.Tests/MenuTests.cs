/*
 * Exercises the main menu's player bar, screen switching, Escape handling, goodies shop, in-app
 * store and rewarded video against a logged-in account. Tests make views with Game.Make and run a
 * frame so they bind to the menu. They then click, press keys or fire callbacks, and read back the
 * menu state (screen, windows, tab) and the player's counts. Server purchases finish over later
 * frames, so tests wait with Game.RunUntil on the please-wait window or on a changed count.
 */
using Assets.Scripts.Base.Network;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Each player bar is given a fresh menu tutorial through its Tutorial field.
    /// </summary>
    static PlayerMenuView PlayerBar()
    {
        return Game.Make<PlayerMenuView>(v => v.Tutorial = Game.Make<MenuTutorial>());
    }

    [Fact]
    public void PlayerBarShowsTheAccountAndEveryUpdateOfIt()
    {
        Menu.LogIn();
        var bar = PlayerBar();
        var bombs = Game.Make<BombsView>();
        EngineHost.Frame();
        // A new account shows five lives, level 1, 1000 credits, 50 star matter and three bombs.
        Assert.Equal(new[] { "x5", "1", "1000", "50", "3" }, new[] { bar.LivesText.text, bar.LevelText.text, bar.CreditText.text, bar.StarMatterText.text, bombs.BombText.text });

        // Both purchases are paid in star matter, 50 falls to 18, while lives go from 5 to 8 and
        // bombs from 3 to 8; the bar and the bombs view follow each reply with no frame run
        // between.
        Menu.Call((ok, error) => GameNetworkController.BuyLives(4000002, ok, error));
        Menu.Call((ok, error) => GameNetworkController.BuyPremiumBombs(3000002, ok, error));
        Assert.Equal(new[] { "x8", "18", "8" }, new[] { bar.LivesText.text, bar.StarMatterText.text, bombs.BombText.text });
    }

    [Fact]
    public void ScreenButtonsChangeTheMenuScreen()
    {
        var menu = Menu.LogIn().MainMenu;
        // Winning the first level turns the hull shop button on; without it a click stays on the
        // start screen (see HullShopButtonIsOffBeforeTheFirstLevelIsDone).
        Menu.Win(0);
        Game.Make<MenuTutorial>();
        var screens = Menu.Screens();
        var hullShop = Game.Make<HullShopScreenView>(v => v.gameObject.AddComponent<Animator>()).GetComponent<Animator>();
        var toHulls = Menu.ScreenButton<HullShopButtonView>(1).gameObject.AddComponent<tk2dUIItem>();
        var toWeapons = Menu.ScreenButton<WeaponShopButtonView>(2);
        var toMap = Menu.ScreenButton<MapButtonView>(3);
        var back = Menu.ScreenButton<ReturnToStartScreenButtonView>(0);
        EngineHost.Frame();
        Assert.Equal(0, screens.CurScreen);

        // Entering the hull shop preselects the equipped hull, moves the start screen up to y 50
        // and puts the hull screen at the origin.
        toHulls.SimulateClick();
        Assert.Equal(MainMenuScreen.HullShop, menu.Screen);
        Assert.False(hullShop.GetBool("IsUp"));
        Assert.Same(menu.Scroller.Player.EquippedHull, menu.HullSelectedAtShop);
        Assert.Equal(new Vector3(0, 50, 0), screens.AllScreens[0].Go.transform.localPosition);
        Assert.Equal(Vector3.zero, screens.AllScreens[1].Go.transform.localPosition);

        // An open purchase confirmation is closed by switching screens, and leaving the hull shop
        // sets its animator's IsUp.
        menu.PurchaseWindow = PurchaseConfirmWindow.HullPurchase;
        Menu.Click(toWeapons);
        Assert.Equal(MainMenuScreen.WeaponShop, menu.Screen);
        Assert.Equal(PurchaseConfirmWindow.None, menu.PurchaseWindow);
        Assert.True(hullShop.GetBool("IsUp"));
        Assert.Equal(2, screens.CurScreen);

        // Returning to the start screen clears the slot chosen in the weapon shop.
        menu.SlotSelectedAtShop = Game.Make<WeaponShopSlotView>();
        Menu.Click(back);
        Assert.Equal(MainMenuScreen.StartScreen, menu.Screen);
        Assert.Null(menu.SlotSelectedAtShop);
        Assert.Equal(0, screens.CurScreen);

        Menu.Click(toMap);
        Assert.Equal(MainMenuScreen.MapScreen, menu.Screen);
        Assert.Equal(3, screens.CurScreen);

        // Once an ExitGame is in the scene, Escape on the map screen requests quit.
        Game.Make<ExitGame>();
        EngineHost.Frame();
        Game.Press(KeyCode.Escape);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void HullShopButtonIsOffBeforeTheFirstLevelIsDone()
    {
        var menu = Menu.LogIn().MainMenu;
        Game.Make<MenuTutorial>();
        var button = Menu.ScreenButton<HullShopButtonView>(1);
        var sprite = button.gameObject.AddComponent<tk2dSprite>();
        var item = button.gameObject.AddComponent<tk2dUIItem>();
        EngineHost.Frame();

        item.SimulateClick();
        Assert.Equal(MainMenuScreen.StartScreen, menu.Screen);
        // The disabled button is tinted mid grey.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), sprite.color);
    }

    [Fact]
    public void EscapeClosesOneLayerAtATimeThenQuits()
    {
        var menu = Menu.LogIn().MainMenu;
        PlayerBar();
        EngineHost.Frame();
        // Three layers are opened: the hull shop screen, the pre-game shop and a purchase
        // confirmation on top.
        menu.Screen = MainMenuScreen.HullShop;
        menu.PreGameShopWindow = PreGameShopWindowState.Shown;
        menu.PurchaseWindow = PurchaseConfirmWindow.HullPurchase;

        // Escape is ignored while the please-wait window shows and again while a message box is
        // open; the purchase window check below covers both presses.
        menu.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        Game.Press(KeyCode.Escape);
        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_CloseButton");
        menu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        Game.Press(KeyCode.Escape);
        Assert.Equal(PurchaseConfirmWindow.HullPurchase, menu.PurchaseWindow);
        // Closing the box lets Escape reach the menu layers.
        Menu.CloseBoxes();

        // Each press closes the topmost layer (purchase window, pre-game shop, then the shop
        // screen), and only a press on the start screen requests quit.
        Game.Press(KeyCode.Escape);
        Assert.Equal(PurchaseConfirmWindow.None, menu.PurchaseWindow);
        Assert.Equal(PreGameShopWindowState.Shown, menu.PreGameShopWindow);
        Game.Press(KeyCode.Escape);
        Assert.Equal(PreGameShopWindowState.Hidden, menu.PreGameShopWindow);
        Assert.Equal(MainMenuScreen.HullShop, menu.Screen);
        Game.Press(KeyCode.Escape);
        Assert.Equal(MainMenuScreen.StartScreen, menu.Screen);
        Assert.False(EngineHost.QuitRequested);
        Game.Press(KeyCode.Escape);
        Assert.True(EngineHost.QuitRequested);
    }

    static PremiumPurchaseButton Goodie(PremiumButtonType type)
    {
        return Game.Make<PremiumPurchaseButton>(v =>
        {
            // The button needs a tk2dUIItem so the test can click it with SimulateClick.
            v.gameObject.AddComponent<tk2dUIItem>();
            v.Type = type;
        });
    }

    [Fact]
    public void GoodiesShopOpensOnItsTabsAndSellsLivesAndBombs()
    {
        var scroller = Menu.LogIn();
        var menu = scroller.MainMenu;
        var bar = PlayerBar();
        var shop = Game.Make<GoodiesShopView>(v => v.gameObject.AddComponent<Animator>());
        shop.PremiumTab.gameObject.AddComponent<GoodiesShopTabView>().Tab = GoodiesShopTabsState.Premium;
        var life = Goodie(PremiumButtonType.Life3).GetComponent<tk2dUIItem>();
        var bomb = Goodie(PremiumButtonType.Bomb1).GetComponent<tk2dUIItem>();
        EngineHost.Frame();

        // Opening the shop sets GoDown on its animator, with the premium list moved off to y 50.
        bar.GoodiesShopButton.SimulateClick();
        Assert.Equal(GoodiesShopState.Shown, menu.GoodiesShopWindow);
        Assert.True(shop.GetComponent<Animator>().GetBool("GoDown"));
        Assert.Equal(50, shop.PremiumContainer.localPosition.y);

        // Choosing a tab puts its container at y 0, moves the other two to 50 and sets the tab
        // button's z to -0.02.
        shop.PremiumTab.SimulateClick();
        Assert.Equal(GoodiesShopTabsState.Premium, menu.GoodiesShopCurrentTab);
        Assert.Equal(new[] { 50f, 50f, 0f }, new[] { shop.LivesContainer.localPosition.y, shop.CoinsContainer.localPosition.y, shop.PremiumContainer.localPosition.y });
        Assert.Equal(-0.02f, shop.PremiumTab.transform.localPosition.z);

        // Each purchase is waited for through the please-wait window before the next click, so the
        // two server calls never overlap.
        life.SimulateClick();
        Assert.True(Game.RunUntil(() => menu.PleaseWaitMessageWindow == PleaseWaitMessageState.Hidden));
        bomb.SimulateClick();
        Assert.True(Game.RunUntil(() => menu.PleaseWaitMessageWindow == PleaseWaitMessageState.Hidden));
        // From five lives, three bombs and 50 star matter, the two goodies leave 10 lives, four
        // bombs and 27 star matter.
        Assert.Equal(new[] { 10, 4, 27 }, new[] { scroller.Player.Lives, scroller.Player.Bombs, scroller.Player.StarMatter });

        bar.GoodiesShopBackButton.SimulateClick();
        Assert.Equal(GoodiesShopState.Hidden, menu.GoodiesShopWindow);
    }

    /// <summary>
    /// Each row puts the account at one goodie's limit locally; a click then shows the matching
    /// message and spends no star matter.
    /// </summary>
    [Theory]
    [InlineData(PremiumButtonType.Life1, "\"Lives\":99", "PreGameShop_Error_MaxLives")]
    [InlineData(PremiumButtonType.Bomb3, "\"Bombs\":99", "PreGameShop_Error_MaxBombs")]
    [InlineData(PremiumButtonType.Magnet, "\"CoinMagnet\":true", "PreGameShop_Error_AlreadyHaveCoinMagnet")]
    [InlineData(PremiumButtonType.ExtraHealth, "\"ExtraHealth\":true", "PreGameShop_Error_AlreadyHaveExtraHealth")]
    public void GoodiesOverTheirLimitAreRefusedWithoutAsking(PremiumButtonType type, string account, string message)
    {
        Menu.LogIn();
        Menu.Local(account);
        var button = Goodie(type);
        EngineHost.Frame();

        button.GetComponent<tk2dUIItem>().SimulateClick();
        Menu.AssertBox(message);
        Assert.Equal(50, UserController.NetworkModel.PremiumCoins);
    }

    [Fact]
    public void StarMatterPackIsGrantedOnlyWhenTheStorePays()
    {
        // Each log-in in this process made a store handler; only the one made now stays.
        StoreEvents.OnMarketPurchase = null;
        var scroller = Menu.LogIn();
        var screens = Menu.Screens();
        Game.Make<GoodiesShopView>(v => v.gameObject.AddComponent<Animator>());
        var button = Game.Make<IAPButton>(v => v.ItemId = "starmatter500");
        EngineHost.Frame();

        // Without the paid flag a click shows no please-wait window and grants nothing, even after
        // half a second of frames.
        button.IapButtonUiItem.SimulateClick();
        Assert.Equal(PleaseWaitMessageState.Hidden, scroller.MainMenu.PleaseWaitMessageWindow);
        // A condition that never holds just runs the engine for half a second.
        Game.RunUntil(() => false, 0.5f);
        Assert.Equal(50, UserController.NetworkModel.PremiumCoins);

        // The flag is static, so the finally block clears it for the tests that follow.
        SoomlaStore.TestAnswersPaid = true;
        try
        {
            button.IapButtonUiItem.SimulateClick();
            Assert.True(Game.RunUntil(() => UserController.NetworkModel.PremiumCoins != 50));
        }
        finally
        {
            SoomlaStore.TestAnswersPaid = false;
        }
        // 50 plus the 500 of the pack; the screen controller's label shows the new total too.
        Assert.Equal(550, scroller.Player.StarMatter);
        Assert.Equal("550", screens.StarmatterLabel.text);
    }

    [Fact]
    public void RewardedVideoGrantsStarMatter()
    {
        var scroller = Menu.LogIn();
        Game.Make<AdManager>();
        var button = Game.Make<V4VCButton>();
        Object.Destroy(Game.Make<V4VCButton>().gameObject);
        EngineHost.Frame();
        Game.Make<V4VCButton>();
        EngineHost.Frame();
        V4VCButton.CheckIfAvailable();

        // A video not completed grants nothing; a completed one is granted once, though a button came and went.
        ((System.Action<bool, string, int>)typeof(AdColony).GetField("OnV4VCResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))(false, "zone", 0);
        Assert.Empty(Menu.Boxes());
        button.V4VCButtonUiItem.SimulateClick();
        // After a click, a completed video grants 5 star matter (50 to 55) and thanks the player
        // in a box.
        Assert.True(Game.RunUntil(() => scroller.Player.StarMatter == 55));
        Menu.AssertBox("V4VC_ThankYou");
    }
}
