/*
 * Two-button variant of MessageBox. The static ShowWindow pauses game time for the first open
 * dialog, spawns the prefab, fills the labels and wires the OK and cancel handlers. The shared
 * Count tracks open dialogs, so cancelling here restores time only when the last one closes. The
 * translated overloads look up each text code before delegating.
 */
#region

using System;
using UnityEngine;

#endregion

public sealed class DialogBox : MessageBox
{
    #region Unity/Inspector Methods
    
    [SerializeField] private tk2dTextMesh _cancelButtonText;
    [SerializeField] private tk2dUIItem _cancelButtonUiItem;

    private void Start()
    {
        base.Start();
        // Cancel decrements the shared count, restores the saved time scale once no dialog
        // remains, raises OnCancelButtonClick and destroys this dialog.
        _cancelButtonUiItem.OnClick += () =>
        {
            Count--;
            if (Count < 1)
            {
                Time.timeScale = _savedTimeScale;
            }

            if (OnCancelButtonClick != null)
            {
                OnCancelButtonClick();
            }

            Destroy(gameObject);
        };
    }

    #endregion

    public event Action OnCancelButtonClick;

    /// <summary>
    /// Instance convenience overload that passes a zero position to the static version.
    /// </summary>
    public GameObject ShowWindow(string message, string okButton, string cancelButton, Action onOkButtonPressed = null, Action onCancelButtonPressed = null)
    {
        return ShowWindow(message, okButton, cancelButton, new Vector2(0, 0), onOkButtonPressed, onCancelButtonPressed);
    }

    public static GameObject ShowWindow(string message, string okButton, string cancelButton, Vector2 position, Action onOkButtonPressed = null, Action onCancelButtonPressed = null)
    {
        // Saving only when Count is below one keeps the original scale, because a nested dialog
        // would otherwise save the already-zero scale.
        if (Count < 1)
        {
            _savedTimeScale = Time.timeScale;
            Time.timeScale = 0f;
        }
        // Each open dialog moves the next one 0.1 lower on z. For example, with two open, the new
        // one sits at z -29.2.
        var go = (GameObject)Instantiate(Resources.Load(@"Prefabs/DialogBox"), new Vector3(position.x, position.y) + new Vector3(-4.315190f, -2.630337f, -29f - (Count * 0.1f)), Quaternion.identity);
        var dialog = go.GetComponent<DialogBox>();
        SetLabels(ref dialog, message, okButton, cancelButton);
        if (onOkButtonPressed != null)
        {
            dialog.OnOkButtonClick += onOkButtonPressed;
        }
        if (onCancelButtonPressed != null)
        {
            dialog.OnCancelButtonClick += onCancelButtonPressed;
        }
        Count++;
        return go;
    }

    public static GameObject ShowTranslatedWindow(string messageCode, string okButtonCode, string cancelButtonCode, Vector2 position, Action onOkButtonPressed = null, Action onCancelButtonPressed = null)
    {
        return ShowWindow(TranslationManager.Instance.GetTranslation(messageCode), TranslationManager.Instance.GetTranslation(okButtonCode), TranslationManager.Instance.GetTranslation(cancelButtonCode), position, onOkButtonPressed, onCancelButtonPressed);
    }

    public static GameObject ShowTranslatedWindow(string messageCode, string okButtonCode, string cancelButtonCode, Action onOkButtonPressed = null, Action onCancelButtonPressed = null)
    {
        return ShowTranslatedWindow(messageCode, okButtonCode, cancelButtonCode, new Vector2(0, 0), onOkButtonPressed, onCancelButtonPressed);
    }

    #region Static Methods

    private static void SetLabels(ref DialogBox dialogbox, string message, string okButton, string cancelButton)
    {
        // A ref argument must match MessageBox exactly, so the dialog goes through a MessageBox
        // variable and is cast back afterwards.
        var msg = dialogbox as MessageBox;
        SetLabels(ref msg, message, okButton);
        dialogbox = msg as DialogBox;
        dialogbox._cancelButtonText.text = cancelButton;
    }

    #endregion
}
