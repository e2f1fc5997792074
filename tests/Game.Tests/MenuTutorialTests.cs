/*
 * Walks both parts of the menu tutorial step by step, checking which control the tutorial locks
 * the player to before each action. The Play helper takes pairs of expected lock and action. For
 * each pair it asserts the lock, performs the action, waits for any server round trip to end by
 * watching the please-wait window, and runs a frame so the tutorial can advance. Part one leads
 * from the first message to the map and into the first level. Part two buys and equips a hull and
 * a weapon and ends with the tutorial inactive and its completion stored on the account.
 */
using System;
using System.Linq;
using Assets.Scripts.Base.Network;
using UnityEngine;
using Xunit;
using Lock = MenuTutorial.MenuTutorialLock;

public class MenuTutorialTests
{
    // Each step: the control the tutorial waits for, and the player's action on it.
    static void Play(MenuTutorial tutorial, params (Lock step, Action act)[] steps)
    {
        // The menu comes from the running game instance, so the helper needs no argument for it.
        var menu = InitGame.Instance.Scroller.MainMenu;
        foreach (var (step, act) in steps)
        {
            Assert.Equal(step, tutorial.Lock);
            act();
            // Waiting on the please-wait window covers the steps that call the server, and the
            // extra frame lets the tutorial move to its next lock.
            Assert.True(Game.RunUntil(() => menu.PleaseWaitMessageWindow == PleaseWaitMessageState.Hidden));
            EngineHost.Frame();
        }
    }

    [Fact]
    public void PartOneLeadsToTheFirstLevel()
    {
        // The tutorial is left undone so part one starts.
        Menu.LogIn(menuTutorialDone: false);
        var tutorial = Game.Make<MenuTutorial>();
        Menu.Screens();
        var toMap = Menu.ScreenButton<MapButtonView>(3);
        var map = Menu.MapScreen();
        tutorial.MapContainer = map.LevelScrollableArea.transform;
        EngineHost.Frame();
        Assert.True(tutorial.Active);
        Assert.Equal(Menu.T("MenuTut_00_1"), tutorial.MessageWindow._MessageTextMesh.text);

        var level0 = map.ParentObject.GetComponentsInChildren<LevelStartButtonScript>()[0].LevelStartButton;

        Play(tutorial,
            (Lock.All, () => tutorial.MessageWindow._NextButtonUiItem.SimulateClick()),
            (Lock.MainScreenPlay, () => Menu.Click(toMap)),
            (Lock.Map, () => level0.SimulateClick()));
        // Clicking the first level stops at StartLevel; the play button then loads gameplay and
        // marks part one completed.
        Assert.Equal(Lock.StartLevel, tutorial.Lock);

        map.PlayButton.PlayButton.SimulateClick();
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "Gameplay"));
        Assert.True(UserController.NetworkModel.MenuTutorialPart1Completed);
        Assert.Equal(0, PlayerInfoBuffer.Level);
    }

    [Fact]
    public void PartTwoBuysAndEquipsAHullAndAWeapon()
    {
        var scroller = Menu.LogIn(menuTutorialDone: false);
        // Tutorial state 2 with level 0 won puts the account at the start of part two, with the
        // hull shop button on.
        Menu.Call((ok, error) => GameNetworkController.SetTutorialState(2, ok, error));
        Menu.Win(0);
        var tutorial = Game.Make<MenuTutorial>();
        Menu.Screens();
        var toHulls = Menu.ScreenButton<HullShopButtonView>(1).gameObject.AddComponent<tk2dUIItem>();
        var hornet = Game.Make<HullShowcaseView>();
        // The showcase holds the second hull, the one bought and equipped below.
        hornet.SetModel(scroller.Hulls[1]);
        var buyHull = Game.Make<HullShopBuyButtonView>();
        var payHull = Game.Make<HullShopConfirmPurchaseView>();
        var equipHull = Game.Make<HullShopEquipButtonView>();
        var back = Menu.ScreenButton<ReturnToStartScreenButtonView>(0);
        var toWeapons = Menu.ScreenButton<WeaponShopButtonView>(2);
        // Slot 1 and item 203 are the slot and weapon the tutorial expects; after the purchase,
        // 203 sits first among the front weapons.
        var slot = Game.Make<WeaponShopSlotView>(v => v.Number = 1);
        var plasmagun = Game.Make<WeaponShopItemView>(v => v.ItemId = 203);
        var buyWeapon = Game.Make<WeaponShopBuyButtonView>();
        var payWeapon = Game.Make<WeaponShopConfirmCreditsPurchaseView>();
        var equipWeapon = Game.Make<WeaponShopEquipButtonView>();
        EngineHost.Frame();
        Assert.True(tutorial.Active);
        // Next-button clicks advance the message-only steps, which lock everything else.
        Action next = tutorial.MessageWindow._NextButtonUiItem.SimulateClick;

        Play(tutorial,
            (Lock.All, next),
            (Lock.All, next),
            (Lock.Hullshop, () => toHulls.SimulateClick()),
            (Lock.BuyShip, () =>
            {
                Menu.Click(hornet);
                Menu.Click(buyHull);
            }),
            (Lock.BuyWithCredsShip, () => Menu.Click(payHull)),
            (Lock.EquipShip, () => Menu.Click(equipHull)),
            (Lock.BackFromWeapons, () => Menu.Click(back)),
            (Lock.WeaponShop, () => Menu.Click(toWeapons)),
            (Lock.All, next),
            (Lock.All, next),
            (Lock.All, next),
            (Lock.All, next),
            (Lock.All, next),
            (Lock.SelectWeaponSlot, () => Menu.Click(slot)),
            (Lock.BuyWeapon, () =>
            {
                Menu.Click(plasmagun);
                Menu.Click(buyWeapon);
            }),
            (Lock.BuyWithCredsWeapon, () => Menu.Click(payWeapon)),
            (Lock.EquipWeapon, () => Menu.Click(equipWeapon)),
            (Lock.All, next),
            (Lock.All, next));

        // At the end the tutorial is inactive, its window is hidden and part two is recorded;
        // credits fall from 1000 to 200 for the hull and the weapon together.
        Assert.False(tutorial.Active);
        Assert.False(tutorial.MessageWindow.gameObject.activeSelf);
        Assert.True(UserController.NetworkModel.MenuTutorialPart2Completed);
        Assert.Same(scroller.Hulls[1], scroller.Player.EquippedHull);
        Assert.Equal(new[] { 203, 201 }, scroller.Player.EquippedHull.EquippedFrontWeapons.Select(w => w.ItemId));
        Assert.Equal(200, scroller.Player.Credits);
    }
}
