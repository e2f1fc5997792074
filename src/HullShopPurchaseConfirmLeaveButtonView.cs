/*
 * A click returns the command that closes the purchase confirmation window.
 */
using UnityEngine;

public class HullShopPurchaseConfirmLeaveButtonView : View<MainMenuViewModel> {
	
	public override void Bind () {
		ViewBindings.BindMouseEvent(this, () => {
			return Model.ClosePurchaseConfirmationWindow;
		}, MouseEventType.OnMouseUpAsButton);
	}
}
