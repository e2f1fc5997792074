/*
 * Shows the player's equipped hull in HullSprite by binding to Scroller.Player._EquippedHull. A
 * null hull leaves the previous sprite in place.
 */
using UnityEngine;

public class EquippedHullView : View<MainMenuViewModel>
{
    public tk2dSprite HullSprite;

    public override void Bind()
    {
        ViewBindings.BindProperty(this, () => Model.Scroller.Player._EquippedHull,
                                  hull =>
                                  {
                                      if (hull != null)
                                          HullSprite.SetSprite(hull.Sprite);
                                  });
    }
}
