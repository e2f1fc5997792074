/*
 * Describes the in-app store catalogue for the Soomla Store plugin through IStoreAssets: four
 * single-use goods, each bought from the platform market under its own product id and all returned
 * in one list by GetGoods. Currencies and currency packs are empty, and the only category lists no
 * items. GetID maps an item id to its market product id.
 */
using System.Collections.Generic;

using Soomla.Store;

public class SoomlaAssets : IStoreAssets {

	#region Constants
	public const string starmatter1_item_id =   "starmatter500";
	public const string starmatter2_item_id =   "starmatter1650";
	public const string starmatter3_item_id =   "starmatter4600";
	public const string starmatter4_item_id = 	"starmatter25000";

	/// <summary>
	/// Market product ids, passed to PurchaseWithMarket with a price of 1.00 and returned by GetID.
	/// </summary>
	public const string starmatter1_internal_id =   "scroller.starmatter1";
	public const string starmatter2_internal_id =   "scroller.starmatter2";
	public const string starmatter3_internal_id =   "scroller.starmatter3";
	public const string starmatter4_internal_id = 	"scroller.starmatter4";
	#endregion

	#region VirtualGoods
	public static VirtualGood starmatter500 = new SingleUseVG (
		"starmatter500",
		"starmatter500",
		"starmatter500",
		new PurchaseWithMarket(starmatter1_internal_id, 1.00)
	);

	public static VirtualGood starmatter1650 = new SingleUseVG (
		"starmatter1650",
		"starmatter1650",
		"starmatter1650",
		new PurchaseWithMarket(starmatter2_internal_id, 1.00)
	);

	public static VirtualGood starmatter4600 = new SingleUseVG (
		"starmatter4500",
		"starmatter4500",
		"starmatter4600",
		new PurchaseWithMarket(starmatter3_internal_id, 1.00)
	);

	public static VirtualGood starmatter25000 = new SingleUseVG (
		"starmatter25000",
		"starmatter25000",
		"starmatter25000",
		new PurchaseWithMarket(starmatter4_internal_id, 1.00)
	);
	#endregion

	#region Categories 
	/// <summary>
	/// Built with an empty item list, so no good is assigned to it here.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>() {}
		);
	#endregion

	/// <summary>
	/// The switch needs compile-time constants, so the ids are const rather than static fields; an
	/// unknown id returns an empty string.
	/// </summary>
	public static string GetID (string Item_id){
		switch (Item_id){
		case starmatter1_item_id:
			return starmatter1_internal_id;
		case starmatter2_item_id:
			return starmatter2_internal_id;
		case starmatter3_item_id:
			return starmatter3_internal_id;
		case starmatter4_item_id:
			return starmatter4_internal_id;
		default:
			return string.Empty;
		}
	}

	public int GetVersion() {
		return 0;
	}
	

	public VirtualCurrency[] GetCurrencies(){
		return new VirtualCurrency[] {

		};
	}
	
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {

		};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {
			starmatter500,
			starmatter1650,
			starmatter4600,
			starmatter25000
		};
	}


	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
