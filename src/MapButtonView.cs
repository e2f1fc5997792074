/*
 * Opens the level map when the button is released over it. It runs the object's
 * ChangeScreenButton, advances the menu tutorial if it is waiting on the play button, then sets
 * Model.Screen to MapScreen directly rather than through a command.
 */
using UnityEngine;

public class MapButtonView : View<MainMenuViewModel>
{
    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this,
                                    () =>
                                    {
                                        gameObject.GetComponent
                                            <ChangeScreenButton>()
                                            .ScreenChange();
                                        MenuTutorial tutorial =
                                            FindObjectOfType<MenuTutorial>();
                                        // Tutorial step: the PlayButton highlight is pushed back
                                        // to z 0, the tutorial moves on and its Tutorial animation
                                        // flag is cleared. With the tutorial inactive or locked on
                                        // another step, none of this runs.
                                        if (tutorial.Active &&
                                            tutorial.Lock ==
                                            MenuTutorial.MenuTutorialLock
                                                .MainScreenPlay)
                                        {
                                            tutorial.PlayButton.localPosition =
                                                new Vector3(
                                                            tutorial.PlayButton
                                                                .localPosition.x,
                                                            tutorial.PlayButton
                                                                .localPosition.
                                                                y, 0);
                                            tutorial.Next();
                                            tutorial.PlayButtonAnimator.SetBool
                                                ("Tutorial", false);
                                        }
                                        Model.Screen = MainMenuScreen.MapScreen;
                                                          return null;
                                    }, MouseEventType.OnMouseUpAsButton);
    }
}
