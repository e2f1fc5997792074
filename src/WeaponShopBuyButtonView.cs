using UnityEngine;

/// <summary>
/// Weapon shop buy button: opens the purchase confirmation for the selected weapon.
/// </summary>
public class WeaponShopBuyButtonView : View<MainMenuViewModel>
{
    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this, () =>
        {
            // ConfirmWeaponPurchase reads the selected weapon, so nothing happens before one is picked.
            if (Model.WeaponSelectedAtShop == null)
                return null;
            MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
            if (tutorial.Active && tutorial.Lock == MenuTutorial.MenuTutorialLock.BuyWeapon)
            {
                tutorial.BuyWeapon.localPosition = new Vector3(tutorial.BuyWeapon.localPosition.x, tutorial.BuyWeapon.localPosition.y, 0);
                tutorial.WeaponsSelection.localPosition = new Vector3(tutorial.WeaponsSelection.localPosition.x, tutorial.WeaponsSelection.localPosition.y, 1);
                tutorial.Next();
                tutorial.BuyWeaponAnimator.SetBool("Tutorial", false);
            }
            return Model.ConfirmWeaponPurchase;
        }, MouseEventType.OnMouseUpAsButton);
    }
}
