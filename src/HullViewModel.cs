/*
 * Holds one hull's shop and combat stats as P fields that views bind to. Each field has a plain
 * property that reads and writes its Value. The controller fills these in and then calls
 * AddWeapons. AddWeapons puts into every weapon slot the first weapon of the matching type from
 * the scroller's weapon list.
 */
using System.Collections.Generic;
using System.Linq;

public class HullViewModel : ViewModel, IItem
{
	public readonly P<string> _BombPrefabProperty = new P<string>(null);
	public readonly P<float> _FreeBombCdProperty = new P<float>(0);
	public readonly P<int> _CreditCost = new P<int>(0);
	/// <summary>
	/// AddWeapons appends to these two lists, so they must be set first; the controller gives each
	/// a new empty list.
	/// </summary>
	public readonly P<List<WeaponViewModel>> _EquippedFrontWeapons = new P<List<WeaponViewModel>>();
	public readonly P<List<WeaponViewModel>> _EquippedRearWeapons = new P<List<WeaponViewModel>>();
	public readonly P<int> _FrontWeaponSlots = new P<int>(0);
	public readonly P<int> _ItemId = new P<int>();
	public readonly P<float> _MaxHealth = new P<float>(100);
	public readonly P<string> _Name = new P<string>("Noname");
	public readonly P<int> _RearWeaponSlots = new P<int>(0);
	public readonly P<int> _RequiredLevel = new P<int>(0);
	public readonly P<ScrollerViewModel> _Scroller = new P<ScrollerViewModel>();
	public readonly P<float> _Speed = new P<float>(6);
	public readonly P<string> _Sprite = new P<string>();
	public readonly P<int> _StarmatterCost = new P<int>();
	
	/// <summary>
	/// The controller assigns this command, and showcase tiles run it when clicked to make this
	/// hull the shop selection.
	/// </summary>
	public ICommand SelectHullAtShop { get; set; }

	public int CreditCost {
		get { return _CreditCost.Value; }
		set { _CreditCost.Value = value; }
	}

	public string Sprite {
		get { return _Sprite.Value; }
		set { _Sprite.Value = value; }
	}

	public int StarMatterCost {
		get { return _StarmatterCost.Value; }
		set { _StarmatterCost.Value = value; }
	}
	
	public float MaxHealth {
		get { return _MaxHealth.Value; }
		set { _MaxHealth.Value = value; }
	}

	public int ItemId {
		get { return _ItemId.Value; }
		set { _ItemId.Value = value; }
	}

	public string Name {
		get { return _Name.Value; }
		set { _Name.Value = value; }
	}

	public int RearWeaponSlots {
		get { return _RearWeaponSlots.Value; }
		set { _RearWeaponSlots.Value = value; }
	}

	public ScrollerViewModel Scroller {
		get { return _Scroller.Value; }
		set { _Scroller.Value = value; }
	}

	public float Speed {
		get { return _Speed.Value; }
		set { _Speed.Value = value; }
	}

	public int RequiredLevel {
		get { return _RequiredLevel.Value; }
		set { _RequiredLevel.Value = value; }
	}

	public int FrontWeaponSlots {
		get { return _FrontWeaponSlots.Value; }
		set { _FrontWeaponSlots.Value = value; }
	}

	public List<WeaponViewModel> EquippedFrontWeapons {
		get { return _EquippedFrontWeapons.Value; }
		set { _EquippedFrontWeapons.Value = value; }
	}

	public List<WeaponViewModel> EquippedRearWeapons {
		get { return _EquippedRearWeapons.Value; }
		set { _EquippedRearWeapons.Value = value; }
	}

	public string BombPrefab {
		get { return _BombPrefabProperty.Value; }
		set { _BombPrefabProperty.Value = value; }
	}

	public float FreeBombCd {
		get { return _FreeBombCdProperty.Value; }
		set { _FreeBombCdProperty.Value = value; }
	}
	
	/// <summary>
	/// Every front slot gets the same reference: the first Front weapon in Scroller.Weapons, or
	/// null if there is none. Rear slots are filled the same way. With 2 front slots and 1 rear
	/// slot, the front list holds one weapon twice. Entries are only appended, so a second call
	/// adds another full set.
	/// </summary>
	public void AddWeapons() {
		//frontweapons
		WeaponViewModel wm = Scroller.Weapons.FirstOrDefault(w => w.Type == WeaponType.Front);
		for(int i = 0; i < FrontWeaponSlots; i++) {
			EquippedFrontWeapons.Add(wm);
		}
		
		//rearweapons
		wm = Scroller.Weapons.FirstOrDefault(w => w.Type == WeaponType.Rear);
		for(int i = 0; i < RearWeaponSlots; i++) {
			EquippedRearWeapons.Add(wm);
		}	
	}
}
