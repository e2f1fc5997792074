/*
 * Turns a hull's network data into a HullViewModel tied to the given scroller, gives it a
 * shop-selection command and fills its weapon slots.
 */
using System.Collections.Generic;

public class HullController : Controller {
	
	public HullViewModel CreateHull(ScrollerViewModel scroller, HullNetworkModel hull) {
		HullViewModel hullVm = new HullViewModel() {
			Scroller = scroller,
			ItemId = hull.ItemId, 
			Name = hull.Name, 
			RequiredLevel = hull.RequiredLevel, 
			Speed = hull.Speed, 
			Sprite = hull.Sprite,
			MaxHealth = hull.MaxHealth,
			CreditCost = hull.CreditCost,
			StarMatterCost = hull.StarmatterCost,
			FrontWeaponSlots = hull.FrontWeaponSlots,
			RearWeaponSlots = hull.RearWeaponSlots,
			EquippedFrontWeapons = new List<WeaponViewModel>(),
			EquippedRearWeapons = new List<WeaponViewModel>(),
			BombPrefab = hull.BombPrefab,
			FreeBombCd = hull.FreeBombCd
		};
			
		// The lambda captures hullVm, so running the command makes this hull the main menu's shop
		// selection.
		hullVm.SelectHullAtShop = new Command(() => {
			scroller.MainMenu.HullSelectedAtShop = hullVm;
		});
		
		// Must come after the initializer, because it reads Scroller and appends to the two new
		// lists.
		hullVm.AddWeapons();

		return hullVm;
	}
}
