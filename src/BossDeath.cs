/*
 * Defines the boss-death hooks that BossController calls after the last phase, with two variants.
 * FirstBossDeath plays a timed sequence of about 12 seconds: it silences player warnings, flags
 * the dialog controller and ends the level, then leaves for the main menu or the win window.
 * TutorialBossDeath records the tutorial state on the server and routes each failure to a dialog
 * offering retry, restart or exit.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Base.Network;
using Random = UnityEngine.Random;

public abstract class BossDeath : MonoBehaviour
{
    public abstract void DeathAnimationStarted(GameObject FinalPhase);
    public abstract void DeathAnimationFinished();
}

public class FirstBossDeath : BossDeath
{
    private PlayerControl _playerControl;
    public override void DeathAnimationStarted(GameObject FinalPhase)
    {
        // The final phase object passed in is not used; the sequence depends on the PlayerControl
        // cached in Awake.
        StartCoroutine(AnimationCoroutine());
    }

    public void Awake()
    {
        _playerControl = FindObjectOfType<PlayerControl>();
    }

    public override void DeathAnimationFinished()
    {
        var plc = FindObjectOfType<PlayerControl>();
        gameObject.SetActive(false);
        
        // A Level of -1 goes straight to the main menu, and every other level opens the shop's win
        // window.
        if (PlayerInfoBuffer.Level == -1)
        {
            Application.LoadLevel("MainMenu");
        }
        else
        {
            Shop.ShowWinWindow();
        }
    }

    IEnumerator AnimationCoroutine()
    {
        // The waits of 5, 1 and 6 seconds put the finish 12 seconds after the coroutine starts;
        // deactivating this object earlier stops the coroutine before it finishes.
        yield return new WaitForSeconds(5f);
        _playerControl.ArmorSource.gameObject.SetActive(false);
        _playerControl.Alarmsource.gameObject.SetActive(false);
        SoundManager.PlaySFX("IncomingTransmission");
        FindObjectOfType<GameplayDialogController>().BossOver = true;
        yield return new WaitForSeconds(1f);
        FindObjectOfType<PlayerMovementController>().EndLevel();
        yield return new WaitForSeconds(6f);
        DeathAnimationFinished();
    }
    
}

public class TutorialBossDeath : BossDeath
{
    public override void DeathAnimationStarted(GameObject FinalPhase)
    {
        
    }

    public override void DeathAnimationFinished()
    {
        var pleaseWaitMessage = GameplayPleaseWaitMessage.Instance;
        pleaseWaitMessage.Show();
        // The value 1 is sent as the tutorial state, and the please-wait overlay stays up until
        // either callback hides it.
        GameNetworkController.SetTutorialState(1,
            () =>
            {
                pleaseWaitMessage.Hide();
                Application.LoadLevel("MainMenu");
            },
            error =>
            {
                pleaseWaitMessage.Hide();
                switch (error)
                {
                    case "ConnectionFailed":
                        // For connection failures the second button retries by running this whole
                        // method again, which shows the overlay and sends the request anew.
                        DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_ExitButton", "MessageBox_RetryButton",
                            Application.Quit, () =>
                            {
                                pleaseWaitMessage = null;
                                DeathAnimationFinished();
                            });
                        break;
                    case "ConnectionTimeout":
                        DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_ExitButton", "MessageBox_RetryButton", Application.Quit, () =>
                        {
                            pleaseWaitMessage = null;
                            DeathAnimationFinished();
                        });
                        break;
                    // Account errors offer a restart into LoginScene, and any unrecognised error
                    // code falls to the default exit dialog.
                    case "UserControllerNotInitialized":
                    case "UserNotFound":
                        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
                        break;
                    case "WrongAPILevel":
                        MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                        break;
                    case "WrongGameID":
                        DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", "MessageBox_RestartButton", Application.Quit, () => Application.LoadLevel("LoginScene"));
                        break;
                    default:
                        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                        break;
                }
            });
    }
}
