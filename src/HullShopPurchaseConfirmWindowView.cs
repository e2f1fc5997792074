/*
 * Puts the confirmation window at the origin only for a hull purchase, otherwise at y 50.
 */
using UnityEngine;

public class HullShopPurchaseConfirmWindowView : View<MainMenuViewModel> {
	
	public override void Bind () {
		ViewBindings.BindProperty(this,
			() => {
				return Model._PurchaseWindow;
			},
			(window) => {
				transform.localPosition = window == PurchaseConfirmWindow.HullPurchase ? new Vector3(0, 0, -1.5f) : new Vector3(0, 50, -1.5f);
			});
	}
	
}
