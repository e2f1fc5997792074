using UnityEngine;

/// <summary>
/// Button of the hull purchase confirmation: buys the selected hull with credits, or with star
/// matter when Premium is set.
/// </summary>
public class HullShopConfirmPurchaseView : View<PlayerViewModel>
{
    public bool Premium;

    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this, () =>
        {
            MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
            if (!Premium && tutorial.Active && tutorial.Lock == MenuTutorial.MenuTutorialLock.BuyWithCredsShip)
            {
                tutorial.BuyWithCredsShip.localPosition = new Vector3(tutorial.BuyWithCredsShip.localPosition.x, tutorial.BuyWithCredsShip.localPosition.y, 0);
                tutorial.Next();
                tutorial.BuyWithCredsShipAnimator.SetBool("Tutorial", false);
            }
            ExecuteCommand(Model.BuyHull, Premium);
            return null;
        }, MouseEventType.OnMouseUpAsButton);
    }
}
