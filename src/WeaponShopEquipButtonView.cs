using UnityEngine;

/// <summary>
/// Puts the weapon selected in the weapon shop into the selected slot of the equipped hull.
/// </summary>
public class WeaponShopEquipButtonView : View<PlayerViewModel>
{
    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this, () =>
        {
            // EquipWeapon needs both a weapon and a slot.
            if (Model.Scroller.MainMenu.WeaponSelectedAtShop == null || Model.Scroller.MainMenu.SlotSelectedAtShop == null)
                return null;
            MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
            if (tutorial.Active && tutorial.Lock == MenuTutorial.MenuTutorialLock.EquipWeapon)
            {
                tutorial.EquipWeapon.localPosition = new Vector3(tutorial.EquipWeapon.localPosition.x, tutorial.EquipWeapon.localPosition.y, 0);
                tutorial.Next();
                tutorial.EquipWeaponAnimator.SetBool("Tutorial", false);
            }
            return Model.EquipWeapon;
        }, MouseEventType.OnMouseUpAsButton);
    }
}
