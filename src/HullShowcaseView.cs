/*
 * Shows one hull as a shop tile. The tile has its sprite, a focus frame while it is the shop
 * selection, and a plate color and lock frame. Color and lock are recomputed whenever the player's
 * level, owned hulls or equipped hull change. Clicking the tile runs its SelectHullAtShop command.
 */
using UnityEngine;

public class HullShowcaseView : View<HullViewModel> {
	public tk2dSprite PlateSprite;
	public tk2dSprite HullSprite;
	public GameObject FocusFrame;
	public GameObject LockedFrame;

	public override void Bind () {
		ViewBindings.BindProperty(this, 
			() => { 
				return Model._Sprite; 
			},
			(sprite) => { 
				HullSprite.SetSprite(sprite);
			}
		);
		
		ViewBindings.BindMouseEvent(this, 
			() => {
				return Model.SelectHullAtShop;
			}, 
			MouseEventType.OnMouseUpAsButton
		);
		
		ViewBindings.BindProperty(this,
			() => {
				return Model.Scroller.MainMenu._HullSelectedAtShop;
			},
			(hull) => {
				// Compares by reference, so only the tile whose model is the selected hull shows
				// focus.
				FocusFrame.SetActive(Model == hull);
			});
		
		ViewBindings.BindProperty(this,
			() => {
				return Model.Scroller.Player._Level;
			},
			(level) => {
				ChangeColorAndCheckLocked();
			});
		
		ViewBindings.BindProperty(this,
			() => {
				return Model.Scroller.Player._OwnedHulls;
			},
			(hull) => {
				ChangeColorAndCheckLocked();
			});
		
		ViewBindings.BindProperty(this,
			() => {
				return Model.Scroller.Player._EquippedHull;
			},
			(hull) => {
				ChangeColorAndCheckLocked();
			});
	}
	
	/// <summary>
	/// An owned hull gets a blue plate if equipped and green otherwise, and never a lock. An
	/// unowned hull keeps its plate color and is locked while the player's level is below
	/// RequiredLevel. For example, level 3 against 5 locks it.
	/// </summary>
	private void ChangeColorAndCheckLocked() {
		if (Model.Scroller.Player.OwnedHulls.Contains(Model)) {
			PlateSprite.color = Model.Scroller.Player.EquippedHull == Model ? new Color32(72, 145, 255, 255) : new Color32(28, 255, 40, 255);
			LockedFrame.SetActive(false);	
		} else {
			LockedFrame.SetActive(Model.Scroller.Player.Level < Model.RequiredLevel);	
		}
	}
}
