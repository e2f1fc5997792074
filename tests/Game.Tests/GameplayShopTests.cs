/*
 * Plays a purchase flow inside gameplay. The bombs shop pauses the game and shows star matter, and
 * buying five bombs spends it through the please-wait message. A ten-bomb purchase that cannot be
 * paid raises a message box whose first button opens the goodies shop. An unpaid in-app purchase
 * clears the wait message, and a later balance update reaches both shop labels; time stays frozen
 * until the bombs shop itself closes.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class GameplayShopTests
{
    /// <summary>
    /// Premium buttons are built outside the shop windows; _InGameplay marks them for the gameplay
    /// flow, and the tk2dUIItem is what the test clicks.
    /// </summary>
    static tk2dUIItem BombsButton(PremiumButtonType type)
    {
        return Game.Make<PremiumPurchaseButton>(b =>
        {
            b.Type = type;
            b._InGameplay = true;
            b.gameObject.AddComponent<tk2dUIItem>();
        }).GetComponent<tk2dUIItem>();
    }

    [Fact]
    public void TheBombsShopSellsBombsInPlayAndOpensTheGoodiesShopWhenStarMatterRunsShort()
    {
        GameplayScene.Load(GameplayScene.Hull());
        Assert.Empty(Menu.Boxes());
        var bombs = GameplayBombsShop.Instance;
        var goodies = GameplayGoodiesShop.Instance;
        var wait = GameplayPleaseWaitMessage.Instance;
        var five = BombsButton(PremiumButtonType.Bomb2);
        var ten = BombsButton(PremiumButtonType.Bomb3);
        var iap = Game.Make<IAPButton>(b =>
        {
            b.IsGameplay = true;
            b.ItemId = SoomlaAssets.starmatter1_item_id;
        });
        bombs.Show();
        EngineHost.Frame();
        // Showing the shop freezes time.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("50", bombs._SmLeftText.text);

        five.SimulateClick();
        Assert.True(wait.IsShown);
        Assert.True(Game.RunUntil(() => !wait.IsShown));
        Assert.Equal(8, UserController.NetworkModel.Bombs);
        // Five bombs cost 20, so 50 becomes 30.
        Assert.Equal("30", bombs._SmLeftText.text);

        // 10 bombs cost 35: the box's Buy button opens the goodies shop over the bombs shop.
        ten.SimulateClick();
        Assert.True(Game.RunUntil(() => !wait.IsShown));
        // 35 against the 30 left raises only the not-enough-star-matter box.
        Assert.Equal(new[] { Menu.T("Shops_Error_NotEnoughStarMatter") }, Menu.Boxes());
        EngineHost.Frame();
        // One frame lets the box build; its first UI item is Buy.
        Object.FindObjectOfType<MessageBox>().GetComponentsInChildren<tk2dUIItem>()[0].SimulateClick();
        Assert.True(goodies.IsShown);
        // The bombs shop's Back, pressed while the goodies shop is open, leaves the bombs shop
        // shown.
        bombs._BackButton.SimulateClick();
        Assert.True(bombs.IsShown);

        // The store answers the in-app purchase unpaid; the wait message shown meanwhile goes.
        bool waited = false;
        // Records whether the wait message is up when the store starts the purchase; the handler
        // is removed right after the click.
        System.Action<PurchasableVirtualItem> started = item => waited = wait.IsShown;
        StoreEvents.OnMarketPurchaseStarted += started;
        iap.IapButtonUiItem.SimulateClick();
        StoreEvents.OnMarketPurchaseStarted -= started;
        Assert.True(waited);
        Assert.False(wait.IsShown);

        // A server answer raises the balance to 530 while the goodies shop is open.
        UserController.NetworkModel.Update("{\"Success\":true,\"PremiumCoins\":530}");
        goodies._BackButton.SimulateClick();
        Assert.False(goodies.IsShown);
        Assert.Equal("530", bombs._SmLeftText.text);
        Assert.Equal("530", ReviveMenu.Instance.SMleft.text);
        // Closing the goodies shop keeps the game paused; only closing the bombs shop restores
        // time scale 1.
        Assert.Equal(0f, Time.timeScale);
        bombs._BackButton.SimulateClick();
        Assert.False(bombs.IsShown);
        Assert.Equal(1f, Time.timeScale);
    }
}
