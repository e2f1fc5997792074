using System;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public event Action OnClick;

    /// <summary>
    /// Throws if nothing has subscribed to OnClick, because the event is raised without a null
    /// check.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        OnClick();
    }
}
