/*
 * On Start, skins the hull sprite from the parent's PlayerInfo sprite collection and spawns each
 * listed weapon from the shared object cache as a child, aligned to the hull and given that slot's
 * damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class HullControl : MonoBehaviour {

	public List<WeaponPlace> weapons;

	Transform trf;


	void Start () {
		trf = transform;

		// Needs a parent carrying PlayerInfo.
		PlayerInfo info = trf.parent.GetComponent<PlayerInfo> ();

		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite> ();
		sprite.SetSprite(tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>(info.SpriteCollection), "center");

		weapons = info.Weapons;

		foreach (WeaponPlace place in weapons) {
			GameObject preObj = (GameObject)Resources.Load(place.Prefab);
			GameObject obj = ObjectsCache.SharedObjectsCache.GetGameObject (preObj, new Vector3 (0f, 0f, 0f));
			obj.transform.parent = trf;
			obj.transform.rotation = trf.rotation;

			obj.GetComponent<BaseWeaponControl>().Damage = place.Damage;
		}
	}
	
	void Update () {
	
	}
}
