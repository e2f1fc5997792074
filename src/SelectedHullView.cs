/*
 * Shows the hull picked in the shop in SelectedHullSprite through _HullSelectedAtShop. A null
 * selection leaves the last sprite in place.
 */
using UnityEngine;

public class SelectedHullView : View<MainMenuViewModel>
{
    public tk2dSprite SelectedHullSprite;

    public override void Bind()
    {
        ViewBindings.BindProperty(this,
                                  () => Model._HullSelectedAtShop,
                                  hull =>
                                  {
                                      if(hull!=null)
                                        SelectedHullSprite.SetSprite(hull.Sprite);
                                  });
    }
}
