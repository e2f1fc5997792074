/*
 * Checks the main menu's hull and weapon shops on a logged-in account: selecting, buying with
 * StarMatter or Credits, equipping, and the checks made before a purchase reaches the server.
 * Views are built with Game.Make against the logged-in root model and clicked with Menu.Click.
 * Results are read from the menu and player models and from the saved local and network models.
 * Server round trips are awaited with RunUntil on the purchase window or the wait message.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Plate colours a showcase takes for the equipped hull and for an owned one.
    /// </summary>
    static readonly Color Equipped = new Color32(72, 145, 255, 255), Owned = new Color32(28, 255, 40, 255);

    [Fact]
    public void HullIsSelectedBoughtWithStarMatterAndEquipped()
    {
        var scroller = Menu.LogIn();
        var menu = scroller.MainMenu;
        var player = scroller.Player;
        Game.Make<MenuTutorial>();
        var showcases = scroller.Hulls.Select(hull =>
        {
            var view = Game.Make<HullShowcaseView>();
            view.SetModel(hull);
            return view;
        }).ToArray();
        var buy = Game.Make<HullShopBuyButtonView>();
        var window = Game.Make<HullShopPurchaseConfirmWindowView>();
        var payStarMatter = Game.Make<HullShopConfirmPurchaseView>(v => v.Premium = true);
        var equip = Game.Make<HullShopEquipButtonView>();
        EngineHost.Frame();
        // On a new account the first hull is focused and equipped and the third locked; the buy
        // button sits at y = 50 while the first hull is focused and moves to 0 once the second is.
        Assert.Equal(new[] { true, false, false }, showcases.Select(v => v.FocusFrame.activeSelf));
        Assert.Equal(new[] { false, false, true }, showcases.Select(v => v.LockedFrame.activeSelf));
        Assert.Equal(Equipped, showcases[0].PlateSprite.color);
        Assert.Equal(50, buy.transform.localPosition.y);

        Menu.Click(showcases[1]);
        Assert.Same(scroller.Hulls[1], menu.HullSelectedAtShop);
        Assert.Equal(new[] { false, true, false }, showcases.Select(v => v.FocusFrame.activeSelf));
        Assert.Equal("Hornet", showcases[1].HullSprite.SpriteName);
        Assert.Equal(0, buy.transform.localPosition.y);

        Menu.Click(buy);
        Assert.Equal(PurchaseConfirmWindow.HullPurchase, menu.PurchaseWindow);
        Assert.Equal(0, window.transform.localPosition.y);

        // Paying with StarMatter leaves 45 of the new account's 50, and all 1000 Credits.
        Menu.Click(payStarMatter);
        Assert.True(Game.RunUntil(() => menu.PurchaseWindow == PurchaseConfirmWindow.None));
        Assert.Contains(scroller.Hulls[1], player.OwnedHulls);
        Assert.Equal(new[] { 45, 1000 }, new[] { player.StarMatter, player.Credits });
        Assert.Equal(Owned, showcases[1].PlateSprite.color);

        Menu.Click(equip);
        Assert.True(Game.RunUntil(() => menu.PleaseWaitMessageWindow == PleaseWaitMessageState.Hidden));
        Assert.Same(scroller.Hulls[1], player.EquippedHull);
        // Equipping goes through the server, which then reports item 102 as current, and adds a
        // second entry to the local model's per-hull weapon map.
        Assert.Equal(102, UserController.NetworkModel.CurrentHull);
        Assert.Equal(new[] { Owned, Equipped }, new[] { showcases[0].PlateSprite.color, showcases[1].PlateSprite.color });
        Assert.Equal(new[] { 101, 102 }, UserController.LocalModel.EquippedWeaponsOnHulls.Select(h => h.Key));
    }

    [Fact]
    public void WeaponIsPickedBoughtWithCreditsAndEquippedIntoASlot()
    {
        var scroller = Menu.LogIn();
        var menu = scroller.MainMenu;
        var player = scroller.Player;
        Game.Make<MenuTutorial>();
        Menu.Screens();
        var open = Menu.ScreenButton<WeaponShopButtonView>(2);
        var slot = Game.Make<WeaponShopSlotView>(v => v.Number = 1);
        // Slot 1 is the first front slot, as the later 203, 201 shows, and item 203 is the
        // Plasmagun at 300 Credits.
        var plasmagun = Game.Make<WeaponShopItemView>(v => v.ItemId = 203);
        var buy = Game.Make<WeaponShopBuyButtonView>();
        var payCredits = Game.Make<WeaponShopConfirmCreditsPurchaseView>();
        var equip = Game.Make<WeaponShopEquipButtonView>();
        EngineHost.Frame();

        Menu.Click(open);
        Assert.Equal(MainMenuScreen.WeaponShop, menu.Screen);
        Assert.Same(player.EquippedHull.EquippedFrontWeapons, menu.FrontWeaponsSelectedAtShop);
        Menu.Click(slot);
        Menu.Click(plasmagun);
        Assert.Same(slot, menu.SlotSelectedAtShop);
        Assert.Equal("Plasmagun", menu.WeaponSelectedAtShop.Name);
        Assert.Equal("300", payCredits.CreditPriceText.text);

        // Not owned yet: the server refuses it and the slot keeps its weapon, here and in the save.
        Menu.Click(equip);
        Assert.True(Game.RunUntil(() => menu.PleaseWaitMessageWindow == PleaseWaitMessageState.Hidden));
        Menu.AssertBox("Error_UnexpectedError");
        Assert.Equal(new[] { 201, 201 }, player.EquippedHull.EquippedFrontWeapons.Select(w => w.ItemId));
        Assert.Equal(new[] { 201, 201 }, UserController.LocalModel.EquippedWeaponsOnHulls.Single().Value.FrontWeapons);

        Menu.Click(buy);
        Assert.Equal(PurchaseConfirmWindow.WeaponPurchase, menu.PurchaseWindow);
        Menu.Click(payCredits);
        Assert.True(Game.RunUntil(() => menu.PurchaseWindow == PurchaseConfirmWindow.None));
        Assert.Contains(menu.WeaponSelectedAtShop, player.OwnedWeapons);
        // Buying with Credits takes 300 from 1000, leaving 700 and the 50 StarMatter untouched.
        Assert.Equal(new[] { 700, 50 }, new[] { player.Credits, player.StarMatter });

        Menu.Click(equip);
        Assert.True(Game.RunUntil(() => menu.PleaseWaitMessageWindow == PleaseWaitMessageState.Hidden));
        Assert.Equal(new[] { 203, 201 }, player.EquippedHull.EquippedFrontWeapons.Select(w => w.ItemId));
        Assert.Equal(new[] { 203, 201 }, UserController.LocalModel.EquippedWeaponsOnHulls.Single().Value.FrontWeapons);

        // Logging in again on the saved account reads the local model from its file, and the
        // equipped Plasmagun is still there.
        var again = Game.LogIn(newAccount: false);
        Assert.Equal(new[] { 203, 201 }, again.Player.EquippedHull.EquippedFrontWeapons.Select(w => w.ItemId));
    }

    [Theory]
    [InlineData(false, 2, null)]
    [InlineData(true, 2, null)]
    public void PurchaseWindowOpensFromTheRequiredLevel(bool weapon, int level, PurchaseConfirmWindow? window)
    {
        var scroller = Menu.LogIn();
        var menu = scroller.MainMenu;
        Menu.Local("\"Level\":" + level);
        // Both items need level 3.
        menu.HullSelectedAtShop = scroller.Hulls.Single(h => h.ItemId == 103);
        menu.WeaponSelectedAtShop = scroller.Weapons.Single(w => w.ItemId == 205);

        (weapon ? menu.ConfirmWeaponPurchase : menu.ConfirmHullPurchase).Execute();
        Assert.Equal(window ?? PurchaseConfirmWindow.None, menu.PurchaseWindow);
        if (window == null)
            Menu.AssertBox("Shops_Error_LowLevel");
        Assert.Empty(Menu.Boxes());
    }

    [Theory]
    [InlineData(101, "\"Level\":1", false, "HullShop_Error_AlreadyOwned")]
    [InlineData(201, "\"Level\":1", false, "WeaponShop_Error_AlreadyOwned")]
    [InlineData(103, "\"Level\":2", true, "Shops_Error_LowLevel")]
    [InlineData(204, "\"Level\":1", false, "Shops_Error_LowLevel")]
    [InlineData(103, "\"Level\":3,\"Coins\":4999", false, "Shops_Error_NotEnoughCredits")]
    [InlineData(103, "\"Level\":3,\"PremiumCoins\":49", true, "Shops_Error_NotEnoughStarMatter")]
    [InlineData(205, "\"Level\":3,\"Coins\":2999", false, "Shops_Error_NotEnoughCredits")]
    [InlineData(205, "\"Level\":3,\"PremiumCoins\":29", true, "Shops_Error_NotEnoughStarMatter")]
    [InlineData(103, "\"Level\":3,\"Coins\":5000", false, null)]
    [InlineData(205, "\"Level\":3,\"PremiumCoins\":30", true, null)]
    public void BuyChecksOwnershipLevelAndFundsBeforeAsking(int item, string account, bool premium, string message)
    {
        var scroller = Menu.LogIn();
        var menu = scroller.MainMenu;
        Menu.Local(account);
        // Ids found among the hulls are bought as hulls and any other as weapons; the cases show
        // hull 103 costs 5000 Credits or 50 StarMatter, weapon 205 costs 3000 Credits or 30
        // StarMatter, both need level 3, and the new account owns 101 and 201.
        var hull = scroller.Hulls.SingleOrDefault(h => h.ItemId == item);
        if (hull != null)
            menu.HullSelectedAtShop = hull;
        else
            menu.WeaponSelectedAtShop = scroller.Weapons.Single(w => w.ItemId == item);

        // A purchase the client allows goes to the server behind the wait message.
        bool asked = false;
        // The wait message being shown is the sign that the request went to the server; a refused
        // purchase shows its error box instead.
        menu._PleaseWaitMessageWindowProperty.ValueChanged += state => asked |= state == PleaseWaitMessageState.Shown;
        (hull != null ? scroller.Player.BuyHull : scroller.Player.BuyWeapon).Execute(premium);
        Assert.Equal(message == null, asked);
        if (message != null)
            Menu.AssertBox(message);
    }
}
