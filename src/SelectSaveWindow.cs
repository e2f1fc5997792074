/*
 * Lets the player pick between the account's local save and a linked save after a platform login.
 * Show fills both columns with level, stage, credits, SM count and hull sprite, and it remembers
 * the platform. Each save button then sends ChooseSave for that platform, passing true for the
 * local save and false for the linked one. Success or a fatal error restarts or quits the app,
 * while connection problems offer a retry of the same request.
 */
using System.Linq;
using Assets.Scripts.Base.Network;
using UnityEngine;

public class SelectSaveWindow : View<ScrollerViewModel>
{
    public MainMenuViewModel MainMenuModel;
    public tk2dTextMesh _LocalLevel, _LocalStage, _LocalCredits, _LocalSM;
    public tk2dTextMesh _LinkedLevel, _LinkedStage, _LinkedCredits, _LinkedSM;
    public tk2dSprite _LocalShip, _LinkedShip;
    public tk2dUIItem _LocalSaveButton, _LinkedSaveButton;

    /// <summary>
    /// Holds the most recently initialised window until that window is destroyed.
    /// </summary>
    public static SelectSaveWindow Instance;

    /// <summary>
    /// Stored by Show and reused by every save attempt, including retries; Show is the shown path
    /// that activates the window, so this is set before its buttons are visible.
    /// </summary>
    private UserController.LoginPlatform _platform;

    protected override void InitializeViewModel(ScrollerViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        Instance = this;

        _LocalSaveButton.OnClick += SaveLocal;
        _LinkedSaveButton.OnClick += SaveLinked;

        this.gameObject.SetActive(false);
    }

    private void SaveLocal()
    {
        // The wait overlay is raised through the main menu model and lowered first in both
        // callbacks, before any message box appears.
        Model.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        UserController.ChooseSave(_platform, true, () =>
        {
            Model.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            // A successful choice offers only a restart button, which loads LoginScene.
            MessageBox.ShowTranslatedWindow("ChooseSave_LocalSaved", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
        }, error =>
        {
            Model.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            switch (error)
            {
                case "ConnectionFailed":
                    // Retry calls SaveLocal again, which raises the overlay and repeats the
                    // request with the same platform and flag.
                    MessageBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_RetryButton", SaveLocal);
                    break;
                case "ConnectionTimeout":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_RetryButton", SaveLocal);
                    break;
                case "UserControllerNotInitialized":
                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
                    break;
                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;
                case "WrongGameID":
                    MessageBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", Application.Quit);
                    break;
                // SameSave shows a message with a close button and a null action; nothing hides
                // the window, so another choice can be made.
                case "SameSave":
                    MessageBox.ShowTranslatedWindow("ChooseSave_SameSave", "MessageBox_CloseButton", null);
                    break;
                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;
            }
        });
    }

    private void SaveLinked()
    {
        Model.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Shown;
        // Matches SaveLocal except for the false flag, the success text key and the retry target.
        UserController.ChooseSave(_platform, false, () =>
        {
            Model.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            MessageBox.ShowTranslatedWindow("ChooseSave_LinkedSaved", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
        }, error =>
        {
            Model.MainMenu.PleaseWaitMessageWindow = PleaseWaitMessageState.Hidden;
            switch (error)
            {
                case "ConnectionFailed":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_RetryButton", SaveLinked);
                    break;
                case "ConnectionTimeout":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_RetryButton", SaveLinked);
                    break;
                case "UserControllerNotInitialized":
                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
                    break;
                case "WrongAPILevel":
                    MessageBox.ShowTranslatedWindow("Error_WrongAPILevel", "MessageBox_ExitButton", Application.Quit);
                    break;
                case "WrongGameID":
                    MessageBox.ShowTranslatedWindow("Error_WrongGameID", "MessageBox_ExitButton", Application.Quit);
                    break;
                case "SameSave":
                    MessageBox.ShowTranslatedWindow("ChooseSave_SameSave", "MessageBox_CloseButton", null);
                    break;
                default:
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                    break;
            }
        });
    }

	public override void Bind()
	{
	}

	/// <summary>
	/// Clears Instance so the static field does not point at a destroyed window, then runs the base
	/// cleanup.
	/// </summary>
	private void OnDestroy()
	{
		Instance = null;
		base.OnDestroy();
	}

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show(UserNetworkModel linkedModel, UserController.LoginPlatform platform)
    {
        _platform = platform;

        // The local column reads the logged-in account's UserController.NetworkModel, and "D"
        // prints each integer as plain digits.
        _LocalLevel.text = UserController.NetworkModel.Level.ToString("D");
        _LocalStage.text = UserController.NetworkModel.ProgressLocation.ToString("D");
        _LocalCredits.text = UserController.NetworkModel.Coins.ToString("D");
        _LocalSM.text = UserController.NetworkModel.PremiumCoins.ToString("D");

        _LinkedLevel.text = linkedModel.Level.ToString("D");
        _LinkedStage.text = linkedModel.ProgressLocation.ToString("D");
        _LinkedCredits.text = linkedModel.Coins.ToString("D");
        _LinkedSM.text = linkedModel.PremiumCoins.ToString("D");

        // Hulls are matched by ItemId against CurrentHull; when no hull matches, the sprite keeps
        // whatever it showed before.
        var localHull =
            Model.Hulls.FirstOrDefault(model => model.ItemId == UserController.NetworkModel.CurrentHull);
        if (localHull != null)
        {
            _LocalShip.SetSprite(localHull.Sprite);
        }

        var linkedHull =
            Model.Hulls.FirstOrDefault(model => model.ItemId == linkedModel.CurrentHull);
        if (linkedHull != null)
        {
            _LinkedShip.SetSprite(linkedHull.Sprite);
        }

        this.gameObject.SetActive(true);
    }
}
