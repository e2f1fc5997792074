/*
 * On a click, this start-screen button switches screens through the sibling ChangeScreenButton. If
 * the menu tutorial is waiting on its WeaponShop step, the button then advances it. Finally it
 * hands back ShowWeaponShop for the bindings to execute.
 */
using UnityEngine;

/// <summary>
/// Start-screen button to the weapon shop.
/// </summary>
public class WeaponShopButtonView : View<MainMenuViewModel>
{
    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this, () =>
        {
            gameObject.GetComponent<ChangeScreenButton>().ScreenChange();
            MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
            if (tutorial.Active && tutorial.Lock == MenuTutorial.MenuTutorialLock.WeaponShop)
            {
                tutorial.GunshopButton.localPosition = new Vector3(tutorial.GunshopButton.localPosition.x, tutorial.GunshopButton.localPosition.y, 0);
                tutorial.Next();
                tutorial.GunshopButtonAnimator.SetBool("Tutorial", false);
            }
            return Model.ShowWeaponShop;
        }, MouseEventType.OnMouseUpAsButton);
    }
}
