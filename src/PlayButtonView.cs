/*
 * Starts the selected level from the map's play button. A click checks
 * UserController.NetworkModel.Lives; with none left it shows an error and opens the shop.
 * Otherwise Launchlevel plays the life-loss animation, waits for it to finish and runs
 * Model.StartGame with FileName and Level. While the menu tutorial is active, StartGame runs only
 * after SendTutorial has reported the tutorial state, and connection errors can be retried by the
 * player. On success the please-wait panel shown by SendTutorial stays up, and StartGame shows it
 * again anyway.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Base;
using Assets.Scripts.Base.Network;
using UnityEngine;

public class PlayButtonView : View<MainMenuViewModel>
{
    /// <summary>
    /// Its OnClick handler is added in InitializeViewModel; Bind adds nothing.
    /// </summary>
    public tk2dUIItem PlayButton;
    public Animator LivesAnimator;
    /// <summary>
    /// Level and FileName are read only when Launchlevel finishes waiting, not at click time, so a
    /// change made during the animation is picked up.
    /// </summary>
    public int Level;
    public string FileName;

    /// <summary>
    /// Looked up once in InitializeViewModel and read by Launchlevel.
    /// </summary>
    MenuTutorial tutorial;

    protected override void InitializeViewModel(MainMenuViewModel viewModel)
    {
        tutorial = FindObjectOfType<MenuTutorial>();
        //базовые действия по инициализации кнопки
        PlayButton.OnClick += () =>
        {
            // This check uses the network model's lives, and StartGame checks
            // Scroller.Player.Lives again before loading. Zero or negative lives stop here,
            // showing the message and opening the shop together.
            if (UserController.NetworkModel.Lives <= 0)
            {
                MessageBox.ShowTranslatedWindow(
                    "LevelSelect_Error_InsufficientLives",
                    "MessageBox_CloseButton");
                FindObjectOfType<PlayerMenuView>()
                    .ShowShop();
                return;
            }
            // Each accepted click starts a new coroutine; repeated starts are dropped later by
            // StartGame's own levelLoading guard.
            StartCoroutine(Launchlevel());
        };
    }
    
    /// <summary>
    /// Reports the tutorial state and calls onComplete on success. On failure it hides the wait
    /// panel and maps the error string to a message. Connection failures and timeouts offer Retry,
    /// which calls SendTutorial again with the same onComplete. Each retry shows the panel again
    /// and can repeat until the call succeeds or a different error comes back.
    /// </summary>
    private void SendTutorial(System.Action onComplete)
    {
        Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        GameNetworkController.SetTutorialState(
                                               2,
                                               onComplete, error =>
                                                           {
                                                               Model
                                                                   .PleaseWaitMessageWindow =
                                                                   PleaseWaitMessageState
                                                                       .Hidden;
                                                               switch (error)
                                                               {
                                                                   case "ConnectionFailed":
                                                                       MessageBox
                                                                           .
                                                                           ShowTranslatedWindow
                                                                           (
                                                                            "Error_ConnectionFailed",
                                                                            "MessageBox_RetryButton",
                                                                            () =>
                                                                            SendTutorial
                                                                                (onComplete));
                                                                       break;
                                                                   case "ConnectionTimeout":
                                                                       MessageBox
                                                                           .
                                                                           ShowTranslatedWindow
                                                                           (
                                                                            "Error_ConnectionTimeout",
                                                                            "MessageBox_RetryButton",
                                                                            () =>
                                                                            SendTutorial
                                                                                (onComplete));
                                                                       break;
                                                                   // Both user-state errors restart from LoginScene.
                                                                   case "UserControllerNotInitialized":
                                                                   case "UserNotFound":
                                                                       MessageBox
                                                                           .
                                                                           ShowTranslatedWindow
                                                                           (
                                                                            "Error_UnexpectedError",
                                                                            "MessageBox_RestartButton",
                                                                            () =>
                                                                            Application
                                                                                .
                                                                                LoadLevel
                                                                                ("LoginScene"));
                                                                       break;
                                                                   case "WrongAPILevel":
                                                                       MessageBox
                                                                           .
                                                                           ShowTranslatedWindow
                                                                           (
                                                                            "Error_WrongAPILevel",
                                                                            "MessageBox_ExitButton",
                                                                            Application
                                                                                .
                                                                                Quit);
                                                                       break;
                                                                   // The first button quits, the second returns to
                                                                   // LoginScene.
                                                                   case "WrongGameID":
                                                                       DialogBox
                                                                           .
                                                                           ShowTranslatedWindow
                                                                           (
                                                                            "Error_WrongGameID",
                                                                            "MessageBox_ExitButton",
                                                                            "MessageBox_RestartButton",
                                                                            Application
                                                                                .
                                                                                Quit,
                                                                            () =>
                                                                            Application
                                                                                .
                                                                                LoadLevel
                                                                                ("LoginScene"));
                                                                       break;
                                                                   // Unlisted errors offer only an exit.
                                                                   default:
                                                                       MessageBox
                                                                           .
                                                                           ShowTranslatedWindow
                                                                           (
                                                                            "Error_UnexpectedError",
                                                                            "MessageBox_ExitButton",
                                                                            Application
                                                                                .
                                                                                Quit);
                                                                       break;
                                                               }
                                                           });
    }

    IEnumerator Launchlevel()
    {
        LivesAnimator.Play("Life disappear");
        // The animator enters the new state on its next update, so its length is read a frame later.
        yield return null;
        // The length is read after one frame, once the Play call has taken effect. Example: a
        // 0.8-second state delays the start by one frame plus 0.8 seconds.
        yield return new WaitForSeconds(LivesAnimator.GetCurrentAnimatorStateInfo(0).length);
        // The tutorial branch defers StartGame to SendTutorial's success callback, so after a
        // failed report the level does not start unless a retry succeeds.
        if (tutorial.Active)
        {
            SendTutorial(
                         () =>
                         ExecuteCommand(Model.StartGame,
                                        new KeyValuePair
                                            <string, int>(
                                                          FileName,
                                                          Level)));
        }
        else
        {
            // Outside the tutorial the level request starts straight away.
            ExecuteCommand(Model.StartGame,
                                        new KeyValuePair
                                            <string, int>(
                                                          FileName,
                                                          Level));
        }
    }
    IEnumerator Playanim()
    {
        yield break;
    }

    /// <summary>
    /// No property bindings; all wiring happens in InitializeViewModel.
    /// </summary>
    public override void Bind()
    {
    }
}
