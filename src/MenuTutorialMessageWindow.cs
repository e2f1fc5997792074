/*
 * Shows a tutorial message with a portrait sprite and text at a given x and y, keeping the
 * window's own z, with an optional button. The button's click handler is attached once on first
 * use and calls whatever callback the latest ShowMessage stored.
 */
using System;
using UnityEngine;

public class MenuTutorialMessageWindow : MonoBehaviour
{
    public tk2dTextMesh _MessageTextMesh;
    public GameObject _NextButton;
    public tk2dTextMesh _NextButtonText;
    public tk2dUIItem _NextButtonUiItem;
    public tk2dSprite _PortraitSprite;

    private Action onClick;
    private bool _initialized;

    private void Initialize()
    {
        // Attaches one handler that reads onClick at click time, so each ShowMessage changes the
        // action without adding more handlers.
        _NextButtonUiItem.OnClick += () =>
            {
                if (onClick != null) onClick();
            };

        _initialized = true;
    }

    public void ShowMessage(string portrait, string message, Vector2 position, bool showButton = false, string buttonText = "", Action buttonClick = null)
    {
        if (!_initialized) Initialize();

        gameObject.SetActive(true);
        _MessageTextMesh.text = message;
        _PortraitSprite.SetSprite(portrait);

        transform.position = new Vector3(position.x, position.y, transform.position.z);
        _NextButtonText.text = buttonText;
        _NextButton.SetActive(showButton);

        // A call without a callback stores null, which clears the previous message's action.
        onClick = buttonClick;
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
