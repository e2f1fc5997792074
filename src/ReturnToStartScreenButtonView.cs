/*
 * Returns to the start screen when the button is released over it. It runs ChangeScreenButton,
 * completes the tutorial's back-from-weapons step if that is the current lock, then runs
 * ShowStartScreen, which also clears the weapon slot selected in the shop.
 */
using UnityEngine;

public class ReturnToStartScreenButtonView : View<MainMenuViewModel>
{
    /// <summary>
    /// Nothing is prepared at initialization; all behaviour comes from the mouse binding in Bind.
    /// </summary>
    protected override void InitializeViewModel(MainMenuViewModel viewModel)
    {
    }

    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this,
                                    () =>
                                    {
                                        // The tutorial is looked up on every release, before the
                                        // screen change runs.
                                        MenuTutorial tutorial =
                                            FindObjectOfType<MenuTutorial>();
                                        gameObject.GetComponent
                                            <ChangeScreenButton>()
                                            .ScreenChange();
                                        // Tutorial step: BackFromWeapons is pushed back to z 0,
                                        // the tutorial advances and its highlight animation flag
                                        // is cleared. Any other lock, or an inactive tutorial,
                                        // skips this.
                                        if (tutorial.Active &&
                                            tutorial.Lock ==
                                            MenuTutorial.MenuTutorialLock
                                                .BackFromWeapons)
                                        {
                                            tutorial.BackFromWeapons
                                                .localPosition =
                                                new Vector3(
                                                            tutorial.BackFromWeapons
                                                                .localPosition
                                                                .x,
                                                            tutorial.BackFromWeapons
                                                                .localPosition
                                                                .y,
                                                            0);

                                            tutorial.Next();
                                            tutorial.BackFromWeaponsAnimator
                                                .SetBool("Tutorial", false);
                                        }
                                        ExecuteCommand(Model.ShowStartScreen);
                                                          return null;
                                    }, MouseEventType.OnMouseUpAsButton);
    }
}
