using UnityEngine;
using Assets.Scripts.Base.Network;
using Assets.Scripts.Base;
using System;

/// <summary>
/// A premium shop button whose Type decides, in Start, which purchase its click triggers. The
/// choices are one of three bomb packs, one of four life packs, the coin magnet, or extra health,
/// each sent to GameNetworkController. Each purchase shows a please-wait message and hides it on
/// success or failure. Bombs choose between the gameplay message and the menu message by
/// _InGameplay; the other purchases always use the menu model. Failures go through HandleError with
/// a retry action that repeats the same purchase. Magnet and extra-health buttons swap their price
/// for an owned label once bought.
/// </summary>
public class PremiumPurchaseButton : View<MainMenuViewModel> {

    public PremiumButtonType Type;
    public bool _InGameplay;
    public GameObject OwnageTextMesh;
    public GameObject PriceText;
    public GameObject PriceIcon;

    tk2dUIItem _buttonUiItem;

    public override void Bind() {
    }

    void Start() {
        base.Start();
        // Needs a tk2dUIItem on the same object. Each Type case attaches one click handler, and
        // unknown types attach none.
        _buttonUiItem = GetComponent<tk2dUIItem>();
        switch (Type) {
            case PremiumButtonType.Bomb1:
                BuyPremiumBombsOnButtonClick(3000001); break;
            case PremiumButtonType.Bomb2:
                BuyPremiumBombsOnButtonClick(3000002); break;
            case PremiumButtonType.Bomb3:
                BuyPremiumBombsOnButtonClick(3000003); break;
            case PremiumButtonType.Life1:
                BuyLivesOnButtonClick(4000001); break;
            case PremiumButtonType.Life2:
                BuyLivesOnButtonClick(4000002); break;
            case PremiumButtonType.Life3:
                BuyLivesOnButtonClick(4000003); break;
            case PremiumButtonType.Life4:
                BuyLivesOnButtonClick(4000004); break;
            case PremiumButtonType.Magnet:
                // The label starts from the current ownership in the network model and is
                // refreshed again after a successful purchase.
                RefreshLabels(UserController.NetworkModel.CoinMagnet);
                BuyCoinMagnetOnButtonClick();
                break;
            case PremiumButtonType.ExtraHealth:
                RefreshLabels(UserController.NetworkModel.ExtraHealth);
                BuyExtraHealthOnButtonClick();
                break;
            default: break;
        }
    }

    private void BuyPremiumBombsOnButtonClick(int id) {
        // The closure captures id, so every click sends the id chosen in Start.
        _buttonUiItem.OnClick += () => {
            BuyPremiumBombs(id);
        };
    }

    private void BuyLivesOnButtonClick(int id) {
        _buttonUiItem.OnClick += () => {
            BuyLives(id);
        };
    }

    private void BuyCoinMagnetOnButtonClick() {
        _buttonUiItem.OnClick += () => {
             BuyCoinMagnet();
        };
    }

    private void BuyExtraHealthOnButtonClick() {
        _buttonUiItem.OnClick += () => {
            BuyExtraHealth();
        };
    }

    void BuyPremiumBombs(int id) {
        if (!_InGameplay) {
            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        }
        else {
            GameplayPleaseWaitMessage.Instance.Show();
        }
        // In gameplay, success also refreshes the bombs shop labels so the new count shows.
        GameNetworkController.BuyPremiumBombs(id, () => {
            if (!_InGameplay) {
                Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            }
            else {
                GameplayPleaseWaitMessage.Instance.Hide();
                GameplayBombsShop.Instance.UpdateLabels();
            }
        }, (error) => {
            // The error dialog is opened first, then the wait message is hidden. Retry calls this
            // method again with the same id, which shows the wait message anew.
            HandleError(error, true, () => {
                BuyPremiumBombs(id);
            });
            if (!_InGameplay) {
                Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            }
            else {
                GameplayPleaseWaitMessage.Instance.Hide();
                GameplayBombsShop.Instance.UpdateLabels();
            }
        });
    }

    void BuyLives(int id) {
        // Lives always use the menu wait message whatever _InGameplay is. They pass showShop
        // false, so a lack of money offers no shop.
        Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        GameNetworkController.BuyLives(id, () => {
            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        }, (error) => {
            HandleError(error, false,() => {
                BuyLives(id);
            });
            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        });
    }

    void BuyCoinMagnet() {
        Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        GameNetworkController.BuyCoinMagnet(() => {
            RefreshLabels(UserController.NetworkModel.CoinMagnet);
            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        }, (error) => {
            HandleError(error, true, BuyCoinMagnet);
            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        });
    }

    void BuyExtraHealth() {
        Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        GameNetworkController.BuyExtraHealth(() => {
            RefreshLabels(UserController.NetworkModel.ExtraHealth);
            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        }, (error) => {
            HandleError(error, true, BuyExtraHealth);
            Model.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
        });
    }

    /// <summary>
    /// Maps a server error code to a dialog. For connection failures and timeouts, close does
    /// nothing and retry runs onRetry. Codes not listed quit the application. showShop only affects
    /// InsufficientMoney.
    /// </summary>
    private void HandleError(string error, bool showShop, System.Action onRetry) {
        switch (error) {
            case "ConnectionFailed":
                DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_CloseButton", "MessageBox_RetryButton", null, onRetry);
                break;
            case "ConnectionTimeout":
                DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_CloseButton", "MessageBox_RetryButton", null, onRetry);
                break;
            case "UserControllerNotInitialized":
            case "UserNotFound":
                MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => { Application.LoadLevel("LoginScene"); });
                break;
            case "WrongAPILevel":
                MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                break;
            case "WrongGameID":
                DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", "MessageBox_RestartButton", Application.Quit, () => { Application.LoadLevel("LoginScene"); });
                break;
            case "InsufficientMoney":
                // Outside gameplay with showShop true, the Buy button opens the menu shop.
                // Otherwise it opens the gameplay goodies shop, but only if showShop is true. For
                // example, BuyLives passes false, so in either mode the dialog's button just
                // closes it.
                if (!_InGameplay && showShop) {
                    MessageBox.ShowTranslatedWindow("Shops_Error_NotEnoughStarMatter", "MessageBox_BuyButton", () => {
                        FindObjectOfType<PlayerMenuView>().ShowShop();
                    });
                }
                else {
                    MessageBox.ShowTranslatedWindow("Shops_Error_NotEnoughStarMatter", "MessageBox_BuyButton", () => {
                        if (showShop)
                            GameplayGoodiesShop.Instance.Show();
                    });
                }
                break;
            case "CoinMagnetAlreadyOwned":
                MessageBox.ShowTranslatedWindow("PreGameShop_Error_AlreadyHaveCoinMagnet", "MessageBox_CloseButton");
                break;
            case "ExtraHealthAlreadyOwned":
                MessageBox.ShowTranslatedWindow("PreGameShop_Error_AlreadyHaveExtraHealth", "MessageBox_CloseButton");
                break;
            case "MaxBombs":
                MessageBox.ShowTranslatedWindow("PreGameShop_Error_MaxBombs", "MessageBox_CloseButton");
                break;
            case "MaxLives":
                MessageBox.ShowTranslatedWindow("PreGameShop_Error_MaxLives", "MessageBox_CloseButton");
                break;
            default:
                MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                break;
        }
    }

    /// <summary>
    /// When owned, shows the ownership label and hides the price text and icon; when not owned,
    /// does the reverse.
    /// </summary>
    public void RefreshLabels(bool owned) {
        OwnageTextMesh.SetActive(owned);
        PriceText.SetActive(!owned);
        PriceIcon.SetActive(!owned);
    }

}
