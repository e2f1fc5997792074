/*
 * Shows the player's lives, level, credits and star matter, and handles the menu's goodies shop
 * and the Escape key. The shop button toggles the goodies shop window and the back button closes
 * it. ShowShop opens the window from outside, as PlayerController's buy button does.
 */
using UnityEngine;

public class PlayerMenuView : View<PlayerViewModel>
{
    public MenuTutorial Tutorial;
    public tk2dUIItem GoodiesShopButton;
    public tk2dUIItem GoodiesShopBackButton;

    public tk2dTextMesh LivesText;
    public tk2dTextMesh LevelText;
    public tk2dTextMesh CreditText;
    public tk2dTextMesh StarMatterText;
    
    /// <summary>
    /// Subscribes the click handlers once when the view model is set; they read Model only at click
    /// time.
    /// </summary>
    protected override void InitializeViewModel(PlayerViewModel viewModel)
    {
        GoodiesShopButton.OnClick += () =>
        {
            Model.Scroller.MainMenu.GoodiesShopWindow = Model.Scroller.MainMenu.GoodiesShopWindow == GoodiesShopState.Hidden
                ? GoodiesShopState.Shown
                : GoodiesShopState.Hidden;
        };

        GoodiesShopBackButton.OnClick += () =>
        {
            Model.Scroller.MainMenu.GoodiesShopWindow = GoodiesShopState.Hidden;
        };
    }

    public void ShowShop()
    {
        Model.Scroller.MainMenu.GoodiesShopWindow = GoodiesShopState.Shown;
    }
    

    public override void Bind()
    {
        this.ViewBindings.BindProperty<int>(this, () => Model._Lives,
            delegate (int lives)
            {
                // Lives show with an x prefix, so 3 becomes "x3".
                LivesText.text = "x" + lives.ToString();
            });

        this.ViewBindings.BindProperty<int>(this, () => Model._Level,
            delegate (int level)
            {
                LevelText.text = level.ToString();
            });

        this.ViewBindings.BindProperty<int>(this, () => Model._Credits,
            delegate (int coins)
            {
                CreditText.text = coins.ToString();
            });

        this.ViewBindings.BindProperty<int>(this, () => Model._StarMatter,
            delegate (int starMatter)
            {
                StarMatterText.text = starMatter.ToString();
            });

        // Escape does nothing while the wait window, a message box or the tutorial is up.
        // Otherwise each press closes one layer in the order below, and the game quits only from
        // the start screen. With a purchase window open on another screen, the first press closes
        // the window, the second returns to the start screen and the third quits.
        this.ViewBindings.BindKey(this, () => new Command(delegate ()
        {
            if (Model.Scroller.MainMenu.PleaseWaitMessageWindow == PleaseWaitMessageState.Shown)
                return;

            if (MessageBox.Count > 0)
                return;

            if (Tutorial.Active)
                return;

            if (Model.Scroller.MainMenu.PurchaseWindow != PurchaseConfirmWindow.None)
            {
                Model.Scroller.MainMenu.PurchaseWindow = PurchaseConfirmWindow.None;
                return;
            }
            if (Model.Scroller.MainMenu.PreGameShopWindow == PreGameShopWindowState.Shown)
            {
                Model.Scroller.MainMenu.PreGameShopWindow = PreGameShopWindowState.Hidden;
                return;
            }
            if (Model.Scroller.MainMenu.Screen != MainMenuScreen.StartScreen)
            {
                Model.Scroller.MainMenu.Screen = MainMenuScreen.StartScreen;
                return;
            }

          
            
            Application.Quit();
        }), KeyCode.Escape);
    }
}
