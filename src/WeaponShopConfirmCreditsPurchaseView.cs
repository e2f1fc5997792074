/*
 * Buys the selected weapon with credits when clicked and shows that weapon's credit price.
 */
using UnityEngine;

public class WeaponShopConfirmCreditsPurchaseView : View<PlayerViewModel>
{
    public tk2dTextMesh CreditPriceText;

    public override void Bind()
    {
        this.ViewBindings.BindMouseEvent(this, delegate ()
        {
            MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
            // During the tutorial step that waits for this button, it moves the highlight to z 0,
            // advances the tutorial and stops its animation before the purchase runs.
            if (tutorial.Active && tutorial.Lock == MenuTutorial.MenuTutorialLock.BuyWithCredsWeapon)
            {
                tutorial.BuyWithCredsWeapon.localPosition = new Vector3(
                    tutorial.BuyWithCredsWeapon.localPosition.x,
                    tutorial.BuyWithCredsWeapon.localPosition.y,
                    0f);
                tutorial.Next();
                tutorial.BuyWithCredsWeaponAnimator.SetBool("Tutorial", false);
            }

            // false selects credits; BuyWeapon still checks ownership, level and balance.
            this.ExecuteCommand(Model.BuyWeapon, false);
            return null;
        }, MouseEventType.OnMouseUpAsButton);

        this.ViewBindings.BindProperty<WeaponViewModel>(this, () => Model.Scroller.MainMenu._WeaponSelectedAtShopProperty,
            delegate (WeaponViewModel weapon)
            {
                // A null selection leaves the last price on screen.
                if (weapon != null)
                {
                    CreditPriceText.text = weapon.CreditCost.ToString();
                }
            });
    }
}
