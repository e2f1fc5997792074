/*
 * On a click, this hull shop equip button first advances the menu tutorial if it is waiting on the
 * EquipShip step. It then returns EquipHull for the view's bindings to run.
 */
using UnityEngine;

/// <summary>
/// Equips the hull selected in the hull shop.
/// </summary>
public class HullShopEquipButtonView : View<PlayerViewModel>
{
    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this, () =>
        {
            MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
            if (tutorial.Active && tutorial.Lock == MenuTutorial.MenuTutorialLock.EquipShip)
            {
                tutorial.EquipShip.localPosition = new Vector3(tutorial.EquipShip.localPosition.x, tutorial.EquipShip.localPosition.y, 0);
                tutorial.Next();
                tutorial.EquipShipAnimator.SetBool("Tutorial", false);
            }
            // Returned rather than executed here: ViewBindingCollection runs the returned command
            // and skips a null one.
            return Model.EquipHull;
        }, MouseEventType.OnMouseUpAsButton);
    }
}
