/*
 * Forwards a button press to a ScreenController so it switches to ScreenIndex, falling back to a
 * controller found in the scene when none was assigned.
 */
using UnityEngine;

public class ChangeScreenButton : MonoBehaviour
{
    [HideInInspector] public GameObject Screen;
    [HideInInspector] public int ScreenIndex;
    [HideInInspector] public ScreenController screenController;

    void Start()
    {
        if (!screenController)
        {
            screenController = FindObjectOfType<ScreenController>();
        }
    }
    public void ScreenChange()
    {
        screenController.Change(ScreenIndex);
    }
}
