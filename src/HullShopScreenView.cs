/*
 * Slides the hull shop screen down when the main menu switches to the hull shop and up on any
 * other screen. The screen also closes any open purchase window when it leaves.
 */
using UnityEngine;

public class HullShopScreenView : View<MainMenuViewModel> {
	
	protected override void InitializeViewModel(MainMenuViewModel viewModel) {
		gameObject.GetComponent<Animator>().SetTrigger("GoUp");
	}
	
	public override void Bind () {
		ViewBindings.BindProperty(this,
			() => {
				return Model._Screen;
			},
			(state) => {
				if(state == MainMenuScreen.HullShop) {
					gameObject.GetComponent<Animator>().SetBool("IsUp", false);
					gameObject.GetComponent<Animator>().SetTrigger("GoDown");
				} else {
					// The IsUp flag makes GoUp fire only once, even if the screen changes several
					// times.
					if(!gameObject.GetComponent<Animator>().GetBool("IsUp")) {
						gameObject.GetComponent<Animator>().SetBool("IsUp", true);
						gameObject.GetComponent<Animator>().SetTrigger("GoUp");
					}
					Model.PurchaseWindow = PurchaseConfirmWindow.None;
				}
			});
	}
}
