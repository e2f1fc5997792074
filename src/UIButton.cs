/*
 * Raises OnClick when a click is released over this collider.
 */
using System;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public event Action OnClick;

    private void OnMouseUpAsButton()
    {
        if (OnClick != null)
            OnClick();
    }
}
