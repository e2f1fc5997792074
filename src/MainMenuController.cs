/*
 * Builds the main menu's MainMenuViewModel and fills its commands with closures over that
 * instance. The screen commands set Screen and reset or seed the shop selections. StartGame loads
 * a level's JSON and stores it, with the equipped hull, in PlayerInfoBuffer. It then asks
 * GameNetworkController to start a checkpoint and loads the Gameplay scene. The purchase commands
 * check the player's level before opening a confirmation window. A local levelLoading flag shared
 * by the StartGame closures blocks a second start while one is in flight, and every failure path
 * clears it.
 */
using System.Collections.Generic;
using Assets.Scripts.Base;
using Assets.Scripts.Base.Network;
using JetBrains.Annotations;
using LitJson;
using UnityEngine;

public class MainMenuController : Controller
{
    /// <summary>
    /// The returned model starts on StartScreen with no purchase window. The caller supplies the
    /// ScrollerViewModel, whose Player the commands read for lives, level and equipped hull.
    /// </summary>
    public MainMenuViewModel CreateMainMenu(ScrollerViewModel scroller)
    {
        var mainmenu = new MainMenuViewModel { Scroller = scroller };
        // Captured by the StartGame closures, so it lives as long as this model. It is true from
        // the moment a request is sent until success loads Gameplay or a failure path resets it.
        var levelLoading = false;
        mainmenu.ShowStartScreen =
            new Command(() =>
                        {
                            // Leaving for the start screen forgets the weapon slot picked in the
                            // shop; the other shop selections are kept.
                            mainmenu.SlotSelectedAtShop = null;
                            mainmenu.Screen = MainMenuScreen.StartScreen;
                        });
        mainmenu.ShowHullShop =
            new Command(() =>
                        {
                            mainmenu.Screen = MainMenuScreen.HullShop;
                            // The hull shop opens with the equipped hull preselected, which
                            // ConfirmHullPurchase later reads.
                            mainmenu.HullSelectedAtShop = mainmenu.Scroller.Player.EquippedHull;
                        });
        mainmenu.ShowWeaponShop =
            new Command(() =>
                        {
                            // The weapon shop opens with no slot and no weapon selected, and with
                            // the front and rear lists taken from the equipped hull.
                            // WeaponSelectedAtShop must be set again before ConfirmWeaponPurchase
                            // runs.
                            mainmenu.SlotSelectedAtShop = null;
                            mainmenu.Screen = MainMenuScreen.WeaponShop;
                            mainmenu.FrontWeaponsSelectedAtShop = mainmenu.Scroller.Player.EquippedHull.EquippedFrontWeapons;
                            mainmenu.RearWeaponsSelectedAtShop = mainmenu.Scroller.Player.EquippedHull.EquippedRearWeapons;
                            mainmenu.WeaponSelectedAtShop = null;
                        });
        mainmenu.StartGame =
            new CommandWith<KeyValuePair<string, int>>(level =>
                                                       {
                                                           // Starts requested while a level is loading are
                                                           // ignored without feedback.
                                                           if (levelLoading)
                                                               return;
                                                           // Lives are checked locally first, so zero lives
                                                           // shows the error without any network request. The
                                                           // server can still refuse with InsufficientLives
                                                           // further on.
                                                           if (mainmenu.Scroller.Player.Lives < 1)
                                                           {
                                                               MessageBox
                                                                   .ShowTranslatedWindow(
                                                                       "LevelSelect_Error_InsufficientLives",
                                                                       "MessageBox_CloseButton",
                                                                       null);
                                                               return;
                                                           }

                                                           // The panel is shown and the flag is set before the
                                                           // request, so a second start during the request hits
                                                           // the guard above.
                                                           mainmenu.PleaseWaitMessageWindow =
                                                               PleaseWaitMessageState.Shown;
                                                           levelLoading = true;
                                                           // Example: key "level3" gives
                                                           // PathGenerator.Path("/Files/Levels/level3.json").
                                                           var path =
                                                               PathGenerator.Path(
                                                                   "/Files/Levels/" + level.Key + ".json");
                                                           NetworkRequestHelper.Get(path,
                                                                                    leveldata =>
                                                                                    {
                                                                                        // The hull is stored before the JSON is parsed, so
                                                                                        // it is in PlayerInfoBuffer even if parsing fails.
                                                                                        PlayerInfoBuffer.Hull =
                                                                                            mainmenu.Scroller.Player
                                                                                                    .EquippedHull;
                                                                                        try
                                                                                        {
                                                                                            // Only JsonException is caught. A parse failure
                                                                                            // shows the level-info error, hides the wait panel
                                                                                            // and releases the guard so the player can try
                                                                                            // again.
                                                                                            PlayerInfoBuffer.LevelData
                                                                                                = JsonMapper
                                                                                                      .ToObject
                                                                                                      <
                                                                                                      LevelData
                                                                                                      >(leveldata);
                                                                                        } catch (JsonException)
                                                                                        {
                                                                                            MessageBox
                                                                                                .ShowTranslatedWindow(
                                                                                                    "LevelSelect_Error_FailedToLoadLevelInfo",
                                                                                                    "MessageBox_CloseButton",
                                                                                                    null);
                                                                                            mainmenu.PleaseWaitMessageWindow
                                                                                                =
                                                                                                PleaseWaitMessageState
                                                                                                    .Hidden;
                                                                                            levelLoading = false;
                                                                                            return;
                                                                                        }

                                                                                        // The level number is buffered in PlayerInfoBuffer
                                                                                        // and also sent with the checkpoint request.
                                                                                        PlayerInfoBuffer.Level =
                                                                                            level.Value;
                                                                                        GameNetworkController
                                                                                            .StartCheckpoint(
                                                                                                             level.Value,
                                                                                                             false,
                            () =>
                            {
                                // On success the wait panel is left shown because the scene is
                                // replaced. Time.timeScale is set to 0 before Gameplay loads and
                                // persists across the load, so that scene starts paused until
                                // something changes it.
                                levelLoading = false;
                                Time.timeScale = 0;
                                Application.LoadLevel("Gameplay");
                            }, error =>
                            {
                                // Each server error string maps to a localized message. Errors
                                // that can't be retried offer a restart through LoginScene or
                                // quitting instead of a plain close.
                                mainmenu.PleaseWaitMessageWindow = PleaseWaitMessageState
                                    .Hidden;
                                switch (error)
                                {
                                    case "ConnectionFailed":
                                        MessageBox.ShowTranslatedWindow(
                                            "Error_ConnectionFailed",
                                            "MessageBox_CloseButton", null);
                                        break;
                                    case "ConnectionTimeout":
                                        MessageBox.ShowTranslatedWindow(
                                            "Error_ConnectionTimeout",
                                            "MessageBox_CloseButton", null);
                                        break;
                                    // Both user-state errors share one message whose button
                                    // restarts at LoginScene.
                                    case "UserControllerNotInitialized":
                                    case "UserNotFound":
                                        MessageBox.ShowTranslatedWindow(
                                            "Error_UnexpectedError",
                                            "MessageBox_RestartButton",
                                            () =>
                                                Application
                                                    .LoadLevel("LoginScene")
                                            );
                                        break;
                                    case "WrongAPILevel":
                                        MessageBox.ShowTranslatedWindow(
                                            "Error_WrongAPILevel",
                                            "MessageBox_ExitButton",
                                            Application.Quit);
                                        break;
                                    case "WrongGameID":
                                        // Two buttons: the first quits, the second returns to
                                        // LoginScene.
                                        DialogBox.ShowTranslatedWindow(
                                            "Error_WrongGameID",
                                            "MessageBox_ExitButton",
                                            "MessageBox_RestartButton",
                                            Application.Quit, () =>
                                                              Application
                                                                  .LoadLevel(
                                                                             "LoginScene"));
                                        break;
                                    // A server refusal for lives offers a Buy button that opens
                                    // the shop through PlayerMenuView; the close button has no
                                    // callback.
                                    case "InsufficientLives":
                                        DialogBox.ShowTranslatedWindow(
                                            "LevelSelect_Error_InsufficientLives",
                                            "MessageBox_CloseButton",
                                            "MessageBox_BuyButton",null,
                                            () => FindObjectOfType<
                                                        PlayerMenuView>()
                                                        .
                                                        ShowShop());
                                        break;
                                    case "PreviousNotCompleted":
                                        MessageBox.ShowTranslatedWindow(
                                            "LevelSelect_Error_PreviousNotCompleted",
                                            "MessageBox_CloseButton");
                                        break;
                                    // Any unlisted error quits the application when its OK button
                                    // is clicked; the handler is hooked onto the returned window's
                                    // MessageBox component.
                                    default:
                                        MessageBox.ShowTranslatedWindow(
                                            "Error_UnexpectedError",
                                            "MessageBox_ExitButton")
                                                  .GetComponent<MessageBox>()
                                                  .OnOkButtonClick +=
                                            Application
                                                .Quit;
                                        break;
                                }
                                // Reset after every error case, so the player can try again once
                                // the message is shown.
                                levelLoading = false;
                            });
                                                                                    }, model =>
                                                                                                       {
                                                                                                           // The level file download itself failed: the wait
                                                                                                           // panel is hidden and the guard released, as on the
                                                                                                           // other failure paths.
                                                                                                           mainmenu.PleaseWaitMessageWindow =
                                                                                                               PleaseWaitMessageState
                                                                                                                   .Hidden;
                                                                                                           // Only ConnectionFailed and ConnectionTimeout get
                                                                                                           // their own messages; any other download error shows
                                                                                                           // the generic level-load failure.
                                                                                                           MessageBox
                                                                                                               .ShowTranslatedWindow
                                                                                                               (model
                                                                                                                    .Error ==
                                                                                                                "ConnectionFailed"
                                                                                                                    ?
                                                                                                                "Error_ConnectionFailed"
                                                                                                                    : model
                                                                                                                          .
                                                                                                                          Error ==
                                                                                                                      "ConnectionTimeout"
                                                                                                                          ?
                                                                                                                      "Error_ConnectionTimeout"
                                                                                                                          :
                                                                                                                      "LevelSelect_Error_FailedLoadLevel",
                                                                                                                "MessageBox_CloseButton");
                                                                                                           levelLoading =
                                                                                                               false;
                                                                                                       });
                                                       });
        // A hull can be bought once the player's level reaches RequiredLevel. With RequiredLevel
        // 5, a level-4 player gets Shops_Error_LowLevel and a level-5 player gets the HullPurchase
        // confirmation. HullSelectedAtShop is expected to be set.
        mainmenu.ConfirmHullPurchase =
            new Command(() =>
                        {
                            if (
                                mainmenu.HullSelectedAtShop.RequiredLevel >
                                mainmenu.Scroller.Player.Level)
                                MessageBox.ShowTranslatedWindow(
                                                                "Shops_Error_LowLevel",
                                                                "MessageBox_CloseButton");
                            else
                                mainmenu.PurchaseWindow =
                                    PurchaseConfirmWindow
                                        .HullPurchase;
                        });
        // Same rule for weapons, with the comparison written the other way: the confirmation opens
        // when Level is at least LevelRequirement.
        mainmenu.ConfirmWeaponPurchase =
            new Command(() =>
                        {
                            if (mainmenu.Scroller.Player.Level <
                                mainmenu.WeaponSelectedAtShop.LevelRequirement)
                                MessageBox.ShowTranslatedWindow(
                                                                "Shops_Error_LowLevel",
                                                                "MessageBox_CloseButton");
                            else
                                mainmenu.PurchaseWindow =
                                    PurchaseConfirmWindow
                                        .WeaponPurchase;
                        });
        // Closing only resets PurchaseWindow; the shop selections stay.
        mainmenu.ClosePurchaseConfirmationWindow =
            new Command(() => mainmenu
                                         .PurchaseWindow =
                                     PurchaseConfirmWindow
                                         .None);

        // The field already defaults Screen to StartScreen. PurchaseWindow has no field default,
        // so setting it to None here gives the starting state.
        mainmenu.Screen = MainMenuScreen.StartScreen;
        mainmenu.PurchaseWindow = PurchaseConfirmWindow.None;
        return mainmenu;
    }
}
