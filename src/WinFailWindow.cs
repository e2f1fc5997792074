/*
 * Shows the end-of-run result window, win or lose, and holds the Shop helpers that open it. Each
 * window registers itself in WinScreen or FailScreen by its WindowType. Outside the tutorial, Show
 * reports the run and the equipped weapon IDs through PlayerControl.CompleteGame and keeps
 * Continue disabled until that call answers. Continue then shows an interstitial ad if one is
 * ready, or else loads the main menu. ShowWinWindow first grants star matter under a daily cap and
 * then freezes time.
 */
using System.Text;
using UnityEngine;
using System.Linq;

public class WinFailWindow : GameplayWindowControllerBase
{
    public CompleteGameWindowType WindowType;
    public tk2dUIItem ContinueButtonUiItem;
    public tk2dSprite ContinueButtonSprite;

    public tk2dTextMesh XP;
    public tk2dTextMesh Credits;
    public tk2dTextMesh Starmatter;

    [HideInInspector]
    public static WinFailWindow WinScreen;
    [HideInInspector]
    public static WinFailWindow FailScreen;


    public enum CompleteGameWindowType
    {
        Win,
        Lose
    }

    private PlayerControl _player;
    public EnemySpawner _EnemySpawner;
    // Use this for initialization
    void Start()
    {
        _player = FindObjectOfType<PlayerControl>();
        switch (WindowType)
        {
            case CompleteGameWindowType.Win:
                WinScreen = this;
                break;
            case CompleteGameWindowType.Lose:
                FailScreen = this;
                break;
        }

        // Hide runs first so the window closes before the ad or the scene load.
        ContinueButtonUiItem.OnClick += delegate
        {
            Hide();
            if (AdManager.IsChartboostInterstitialAvailable)
                AdManager.ShowChartboostInterstitial();
            else
                Application.LoadLevel("MainMenu");
        };
    }

    public void Show()
    {
        base.Show();
        Renew();
        ContinueButtonUiItem.enabled = PlayerInfoBuffer.Level == -1;
        ContinueButtonSprite.color = PlayerInfoBuffer.Level == -1 ? Color.white : Color.gray;
        // The tutorial reports nothing to the server, so its Continue button is enabled at once.
        if (PlayerInfoBuffer.Level != -1)
        {
            var sb = new StringBuilder();
            // Builds a plain list such as "Front:", "12", "Rear:", "7", with one entry per line.
            sb.AppendLine("Front:");
            foreach (var weapon in PlayerInfoBuffer.Hull.EquippedFrontWeapons)
            {
                sb.AppendLine(weapon.ItemId.ToString("D"));
            }
            sb.AppendLine("Rear:");
            foreach (var weapon in PlayerInfoBuffer.Hull.EquippedRearWeapons)
            {
                sb.AppendLine(weapon.ItemId.ToString("D"));

            }
            PlayerControl.CompleteGame(WindowType == CompleteGameWindowType.Win, _player.Coins, _player.Score, _EnemySpawner.LevelTime, sb.ToString(), delegate
            {
                // The labels are refreshed again once the call answers, and then Continue is
                // enabled.
                Renew();
                ContinueButtonUiItem.enabled = true;
                ContinueButtonSprite.color = Color.white;
            });

        }
    }

    public void Renew()
    {
        XP.text = _player.Score.ToString();
        Credits.text = _player.Coins.ToString();
        // Shown as star matter earned today over the daily maximum, such as 20/50.
        Starmatter.text = UserController.NetworkModel.StarmatterToday.ToString("D") + "/" +
            PlayerInfoBuffer.GetMaxStarmatterToday().ToString("D");
    }
}

public static class Shop
{
    public static void ShowReviveWindow()
    {
        // This check stops the revive window from being opened twice.
        if (ReviveMenu.Instance.IsShown)
            return;
        ReviveMenu.Instance.Show();
    }

    public static void ShowWinWindow()
    {
        int max, limit;
        // The tier follows the lower of Paywall and ProgressLocation. With Paywall 8 and
        // ProgressLocation 5, the second tier applies, giving a limit of 15 and a max of 75.
        if (UserController.NetworkModel.Paywall < 3 || UserController.NetworkModel.ProgressLocation < 3)
        {
            limit = 10;
            max = 50;
        }
        else if (UserController.NetworkModel.Paywall < 7 || UserController.NetworkModel.ProgressLocation < 7)
        {
            limit = 15;
            max = 75;
        }
        else if (UserController.NetworkModel.Paywall < 10 || UserController.NetworkModel.ProgressLocation < 10)
        {
            limit = 25;
            max = 125;
        }
        else
        {
            limit = 40;
            max = 200;
        }

        if (UserController.NetworkModel.StarmatterToday < max)
        {
             // Star matter is granted only on a level at or above one before ProgressLocation.
             if (PlayerInfoBuffer.Level >= UserController.NetworkModel.ProgressLocation - 1)
            {
                // The grant is the room left under max, capped at limit; with 70 earned today, a
                // max of 75 and a limit of 15, the grant is 5.
                var earnedStarMatter = Mathf.Min(max - UserController.NetworkModel.StarmatterToday, limit);
                    UserController.NetworkModel.StarmatterToday += earnedStarMatter;
                    UserController.NetworkModel.PremiumCoins += earnedStarMatter;
            }
        }

        Time.timeScale = 0.0f;
        WinFailWindow.WinScreen.Show();
    }

    public static void ShowLoseWindow()
    {
        Time.timeScale = 0.0f;
        WinFailWindow.FailScreen.Show();
    }
}
