/*
 * Links the player's account to Facebook on tap. It logs in with email and public profile read
 * permissions, then asks UserController to associate the Facebook platform id. Association errors
 * appear as translated message boxes, some offering a retry that calls the association again. A
 * conflicting save opens the save selection window, and the button sprite shows the linked or
 * unlinked state.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookButton : MonoBehaviour
{
    #region private vars

    private tk2dSprite _sprite;
    #endregion
    
    public FacebookButton()
    {

    }

    void Start()
    {
        var button = GetComponent<tk2dUIItem>();
        _sprite = GetComponent<tk2dSprite>();

        if(button != null)
        {
            // Taps do nothing once a Facebook session exists or the account already has a platform
            // id.
            button.OnClick += () =>
            {
                if(Facebook.Unity.FB.IsLoggedIn || !String.IsNullOrEmpty(UserController.NetworkModel.PlatformId))
                {
                    return;
                }
                var parameters = new List<string>{"email", "public_profile"};
                Facebook.Unity.FB.LogInWithReadPermissions(parameters.ToArray(),result =>
                {
                    // The sprite is refreshed whether or not login succeeded.
                    CheckSpriteStatus();
                    if(Facebook.Unity.FB.IsLoggedIn)
                    {
                        Debug.Log("Facebook login successful");
                        AssociatePlatformId();
                    }
                    else
                    {
                        Debug.LogError("Facebook login failed: "+ result.Error);
                    }
                });
            };
        }

        CheckSpriteStatus();
    }

    void AssociatePlatformId()
    {
        // The first callback receives an error code string. Each known code maps to a translated
        // window, and any unrecognised code falls through to the exit prompt.
        UserController.AssociatePlatformId(UserController.LoginPlatform.Facebook, error =>
        {
            switch(error)
            {
                case "ConnectionFailed":
                    // Retry passes this method itself, so each retry starts a fresh association
                    // request.
                    MessageBox.ShowTranslatedWindow("Error_ConnectionFailed", "MessageBox_RetryButton", AssociatePlatformId);
                    break;
                case "ConnectionTimeout":
                    MessageBox.ShowTranslatedWindow("Error_ConnectionTimeout", "MessageBox_RetryButton", AssociatePlatformId);
                    break;
                case "UserControllerNotInitialized":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
                    break;
                case "UserNotFound":
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_RestartButton", () => Application.LoadLevel("LoginScene"));
                    break;
                case "UserNotAuthorized":
                    MessageBox.ShowTranslatedWindow("AssociatePlatformID_Error_UserNotAuthorized", "MessageBox_CloseButton");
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
        }, 
        anotherSave => 
        {
            // Reached when another save exists for this platform. That save is wrapped in a
            // UserNetworkModel so the player can choose which one to keep.
            var model = new UserNetworkModel();
            model.Update(anotherSave);
            SelectSaveWindow.Instance.Show(model, UserController.LoginPlatform.Facebook);
        }
        );
    }

    void CheckSpriteStatus()
    {
        // Shows the unlinked sprite only when there is neither a Facebook session nor a stored
        // platform id.
        _sprite.SetSprite(!Facebook.Unity.FB.IsLoggedIn && String.IsNullOrEmpty(UserController.NetworkModel.PlatformId) ? "Facebook" : "FacebookLinked");
    }
}
