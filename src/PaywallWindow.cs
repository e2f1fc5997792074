/*
 * A single paywall popup whose visibility is driven by the Animator's Enabled bool. The static
 * Show fills in the price and opens it. Pay sends the player to the shop if they lack premium
 * coins; otherwise it asks UserController to unlock the paywall. On success it refreshes every
 * level button and closes; on failure it turns the error code into a dialog. Pay and Cancel do
 * nothing while _active is false. Pay clears _active while its request is pending and sets it
 * again when the request answers.
 */
using UnityEngine;
using Assets.Scripts.Base.Network;
using Assets.Scripts.Base;

public class PaywallWindow : MonoBehaviour {
    public Animator _Animator;
    public GameObject _Background;
    public GameObject _Frame;
    public tk2dUIItem _PayButton;
    public tk2dUIItem _CancelButton;
    public tk2dTextMesh Price;
    int _price;
    bool _active;

    static PaywallWindow _instance;

    void Awake() {
        _Background.SetActive(false);
        _Frame.SetActive(false);
        _instance = this;
        _PayButton.OnClick += Pay;
        _CancelButton.OnClick += Cancel;
    }

    void OnDestroy() {
        _instance = null;
    }

    /// <summary>
    /// Requires Awake to have run so that _instance is set. The price is kept for Pay's coin check.
    /// </summary>
    public static void Show(int levelprice) {
        _instance._Animator.SetBool("Enabled", true);
        _instance.Price.text = levelprice.ToString();
        _instance._price = levelprice;
    }

    void Pay() {
        // The coin check comes before the _active guard, so a player who is short of coins is sent
        // to the shop even while the window is inactive.
        if (UserController.NetworkModel.PremiumCoins < _price) {
            FindObjectOfType<PlayerMenuView>().ShowShop();
            return;
        }
        if (!_active)
            return;
        _active = false;

        UserController.UnlockPaywall(() => {
            _active = true;
            // The unlock changes the Paywall value, so every level button re-evaluates its overlay
            // and tints.
            var levels = FindObjectsOfType<LevelStartButtonScript>();
            foreach (var level in levels)
                level.CheckPaywallLock();
            _Animator.SetBool("Enabled", false);

        }, (error) => {
            _active = true;
            switch (error) {
                case "ConnectionFailed":
                    // The retry button reruns Pay and the close button does nothing. The same
                    // applies to the timeout case.
                    DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_CloseButton", "MessageBox_RetryButton", null, Pay);
                    break;
                case "ConnectionTimeout":
                    DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_CloseButton", "MessageBox_RetryButton", null, Pay);
                    break;
                case "UserControllerNotInitialized":
                case "UserNotFound":
                case "PreviousNotCompleted":
                case "AllPaywallsUnlocked":
                    // These codes offer a restart that loads LoginScene.
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => { Application.LoadLevel("LoginScene"); });
                    break;
                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;
                case "WrongGameID":
                    DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", "MessageBox_RestartButton", Application.Quit, () => { Application.LoadLevel("LoginScene"); });
                    break;
                case "InsufficientMoney":
                    FindObjectOfType<PlayerMenuView>().ShowShop();
                    break;
                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;
            }
        });
    }

    void Cancel() {
        if (!_active)
            return;
        _Animator.SetBool("Enabled", false);
    }

    void SetActive() {
        _active = true;
    }
    void SetNotActive() {
        _active = false;
    }
}
