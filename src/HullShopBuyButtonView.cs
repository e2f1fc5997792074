/*
 * Drives the hull shop's buy button. A click first moves the menu tutorial past its buy-ship step
 * when the tutorial is waiting there, then runs the main menu's hull purchase confirmation. The
 * button moves away to y 50 whenever the selected hull is already owned.
 */
using UnityEngine;

public class HullShopBuyButtonView : View<MainMenuViewModel> {
	
	public override void Bind () {
		ViewBindings.BindMouseEvent(this, () => {
			MenuTutorial tutorial = GameObject.FindObjectOfType<MenuTutorial>();
			if(tutorial.Active) {
				if(tutorial.Lock == MenuTutorial.MenuTutorialLock.BuyShip) {
					// Only x and y are kept: BuyShip goes back to depth 0 and the hull list to
					// depth 1.
					tutorial.BuyShip.localPosition = new Vector3(tutorial.BuyShip.localPosition.x, tutorial.BuyShip.localPosition.y, 0);
					tutorial.HullsSelection.localPosition = new Vector3(tutorial.HullsSelection.localPosition.x, tutorial.HullsSelection.localPosition.y, 1);
					tutorial.Next();
					tutorial.BuyShipAnimator.SetBool("Tutorial", false);
				}	
			}
			ExecuteCommand(Model.ConfirmHullPurchase);
			return null;
		}, MouseEventType.OnMouseUpAsButton);
		
		ViewBindings.BindProperty(this,
			() => {
				return Model._HullSelectedAtShop;
			},
			(hull) => {
				transform.localPosition = Model.Scroller.Player.OwnedHulls.Contains(hull) ? new Vector3(0, 50, transform.localPosition.z) : new Vector3(0, 0, transform.localPosition.z);
			});
	}
}
