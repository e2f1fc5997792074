using UnityEngine;

/// <summary>
/// A weapon slot of the weapon shop; a click selects it. Number is 1-based, as EquipWeapon indexes
/// the hull's list with Number - 1.
/// </summary>
public class WeaponShopSlotView : View<MainMenuViewModel>
{
    public int Number;

    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this, () =>
        {
            MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
            if (tutorial.Active && tutorial.Lock == MenuTutorial.MenuTutorialLock.SelectWeaponSlot)
            {
                tutorial.FirstWeaponSlot.localPosition = new Vector3(tutorial.FirstWeaponSlot.localPosition.x, tutorial.FirstWeaponSlot.localPosition.y, 0);
                tutorial.Next();
                tutorial.FirstWeaponSlotAnimator.SetBool("Tutorial", false);
            }
            Model.SlotSelectedAtShop = this;
            return null;
        }, MouseEventType.OnMouseUpAsButton);
    }
}
