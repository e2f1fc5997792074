/*
 * Shows the revive offer when the player dies, as a single instance reachable through Instance,
 * and freezes game time while it is open. In the tutorial (Level -1) only a free revive button is
 * offered. Elsewhere the player pays through a server purchase or cancels to the lose window. The
 * paid path blocks repeat presses until the server answers, then either revives the player or
 * shows an error dialog matched to the error string.
 */
using UnityEngine;

public class ReviveMenu : GameplayWindowControllerBase
{
    public tk2dUIItem ReviveButton;
    public tk2dUIItem FreeRevive;
    public tk2dUIItem CancelButton;
    public tk2dTextMesh SMleft;
    public EnemySpawner _EnemySpawner;


    /// <summary>
    /// This flag is set while a purchase request is pending, so a double tap does not send a second
    /// purchase.
    /// </summary>
    private bool _alreadyPressed;
    private PlayerControl _player;

    private static ReviveMenu _instance;

    public static ReviveMenu Instance
    {
        get { return _instance; }
    }

    // Use this for initialization
    void Start()
    {
        _player = FindObjectOfType<PlayerControl>();
        if (PlayerInfoBuffer.Level == -1)
        {
            // The tutorial hides both the paid and cancel buttons, leaving only the free revive.
            FreeRevive.gameObject.SetActive(true);
            ReviveButton.gameObject.SetActive(false);
            CancelButton.gameObject.SetActive(false);
        }
        else
            FreeRevive.gameObject.SetActive(false);
        ReviveButton.OnClick += Revive;
        FreeRevive.OnClick += delegate
        {
            Hide();
            _player.Revive();
        };
        CancelButton.OnClick += delegate
                {
                    Hide();
                    _player.ExplosionObject.SetActive(false);
                    _player.ExplosionObject2.SetActive(false);
                    // The lose window is only shown outside the tutorial.
                    if (PlayerInfoBuffer.Level != -1)                    
                        Shop.ShowLoseWindow();                    
                };
    }

    private void Awake()
    {
        base.Awake();
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public void Show()
    {
        base.Show();
        UpdateLabels();
        // Time freezes after the labels refresh, and Hide always sets it back to 1.
        Time.timeScale = 0.0f;
    }

    public void Hide()
    {
        base.Hide();
        Time.timeScale = 1.0f;
    }

    private void Revive()
    {
        if (_alreadyPressed)
            return;
        _alreadyPressed = true;
        // Sends the purchase request; the first delegate runs on success and the second receives
        // an error string.
        Assets.Scripts.Base.Network.GameNetworkController.BuyGameplayItem(1, delegate
        {
            _player.Revive();
            // On success the player is revived first, then the window closes and time is unfrozen.
            Hide();
            _alreadyPressed = false;
        }, delegate(string error)
        {
            switch (error)
            {
                case "ConnectionFailed":
                    // Retry calls Revive again. By then the flag below has been cleared, so the
                    // new request goes through.
                    DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_CloseButton", "MessageBox_RetryButton", null, Revive);
                    break;
                case "ConnectionTimeout":
                    DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_CloseButton", "MessageBox_RetryButton", null, Revive);
                    break;
                case "UserControllerNotInitialized":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", delegate
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;
                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", delegate
                    {
                        Application.LoadLevel("LoginScene");
                    });
                    break;
                case "WrongGameID":
                    DialogBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton",
                        "MessageBox_RestartButton", Application.Quit, delegate
                        {
                            Application.LoadLevel("LoginScene");
                        });
                    break;
                case "MinimumLevel":
                    MessageBox.ShowTranslatedWindow("Shops_Error_LowLevel", "MessageBox_CloseButton", null);
                    break;
                case "InsufficientMoney":
                    MessageBox.ShowTranslatedWindow("Shops_Error_NotEnoughStarMatter", "MessageBox_BuyButton", () => GameplayGoodiesShop.Instance.Show());
                    break;
                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;

            }
            // The flag is cleared after any error so the player can try again.
            _alreadyPressed = false;
        });
    }

    public void UpdateLabels()
    {
        // The "D" format prints the premium coin balance as a plain integer, such as 1250.
        SMleft.text = UserController.NetworkModel.PremiumCoins.ToString("D");
    }
}
