/*
 * Drives a reward-video button that greys out when no motivated video is available and plays one
 * on click when active. On a completed video it thanks the player and asks the server for the
 * reward. A static flag lets only one button instance handle the ad-finished event at a time, so a
 * finished video is rewarded once even with several buttons in the scene.
 */
using Assets.Scripts.Base.Network;
using UnityEngine;

public class V4VCButton : MonoBehaviour
{
    public tk2dUIItem V4VCButtonUiItem;
    public tk2dSprite _Sprite;
    public static bool MotivatedSubscribed = false;
    private bool _active = false;
    private bool _subscribed = false;

    void Awake()
    {
        Logger.Instance.Log("Motivated Event Subscribe");
        // Later buttons skip subscribing and keep _subscribed false, so their OnDestroy leaves the
        // shared handler in place.
        if (!MotivatedSubscribed)
        {
            Debug.Log("Subscribed!");
            AdManager.OnMotivatedAdFinished += OnMotivatedVideoFinishsed;
            MotivatedSubscribed = _subscribed = true;
        }
    }

    /// <summary>
    /// The button that subscribed removes its handler and clears the flag when destroyed, so no
    /// instance handles finished videos until another button wakes.
    /// </summary>
    private void OnDestroy()
    {
        Logger.Instance.Log("Motivated Event Unsubscribe");
        if (_subscribed)
        {
            AdManager.OnMotivatedAdFinished -= OnMotivatedVideoFinishsed;
            MotivatedSubscribed = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        V4VCButtonUiItem.OnClick += () =>
        {
            // Clicks while inactive are ignored; _active stays false until CheckIfAvailableBtn
            // runs for this button.
            if (_active)
            {
                AdManager.ShowMotivatedVideo();
            }
        };
    }

    public static void CheckIfAvailable()
    {
        V4VCButton[] buttons = FindObjectsOfType<V4VCButton>();
        foreach (V4VCButton button in buttons)
        {
            button.CheckIfAvailableBtn();
        }
    }

    public void CheckIfAvailableBtn()
    {
        // The AdManager instance's debug flag forces the button active even without an available
        // video.
        _active = AdManager.IsMotivatedVideoAvailable || AdManager._instance._debug;
        _Sprite.color = _active ? Color.white : Color.gray;
    }

    /// <summary>
    /// The thank-you and the reward request run only for a completed video, whatever the amount.
    /// </summary>
    private void OnMotivatedVideoFinishsed(bool success, int amount)
    {
        if (!success)
        {
            return;
        }
        MessageBox.ShowTranslatedWindow("V4VC_ThankYou", "MessageBox_CloseButton", null);
        AddV4VC();
    }

    void AddV4VC()
    {
        UserController.AddV4VC(
            () =>
            {
                Debug.Log("starmatter added");
                CheckIfAvailable();
            },
            error =>
            {
                switch (error)
                {
                    case "ConnectionFailed":
                        // Connection problems offer close or retry, where retry calls AddV4VC
                        // again without showing another video.
                        DialogBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_CloseButton", "MessageBox_RetryButton", null, AddV4VC);
                        break;
                    case "ConnectionTimeout":
                        DialogBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_CloseButton", "MessageBox_RetryButton", null, AddV4VC);
                        break;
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
                    // AlreadyMax shows no message, but the button state is still refreshed below.
                    case "AlreadyMax":
                        break;
                    default:
                        MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton", Application.Quit);
                        break;
                }
                // Runs after every error case, including those that leave a dialog open, so button
                // tints follow the latest availability.
                CheckIfAvailable();
            });

        
    }
}
