/*
 * Spawns volleys of three pooled projectiles from the player's anchor points on a timer and copies
 * this weapon's Damage onto each one. Awake runs the base setup, which fills the anchors, and then
 * starts the timer. Update checks the timer and the shared FireEnabled flag before each volley.
 * Count only shortens the interval here, because each volley has three shots.
 */
using UnityEngine;

public class AssaultLaserBatteryWeaponControl : BaseWeaponControl
{
	public GameObject ProjectilePrefab;
	
	/// <summary>
	/// Time of the last volley. It is set in Awake, so the first volley waits one full interval.
	/// </summary>
	private float _time;
	private Transform _weaponTransform;
	private int _weaponNum = 1;
	// Awake
	// Use this for initialization
	void Awake ()
	{
		base.Awake();

		_time = Time.time;
		_weaponTransform = transform;
	}
	
	// Update
	// Update is called once per frame
	void Update ()
	{
		// Volleys come every FireRate/Count seconds, and FireRate already includes the static
		// multiplier. For example, FireRate 0.6 with Count 3 gives a volley every 0.2 seconds.
		if (((Time.time - _time) < (FireRate/Count)) || !FireEnabled) return;
		
		// The centre shot sits 0.3 above the middle anchor, or 1 unit left of this object when no
		// middle anchor was found.
		GameObject bullet1 = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,
			                                                                   (MiddleAnchor != null)
			                                                                   ? MiddleAnchor.position +
			                                                                     new Vector3(0,
			                                                                           0.3f)
			                                                                   : _weaponTransform.position +
			                                                                     new Vector3(
			                                                                           -1, 0));
		// The side shots sit 70% of the half-width between the left and right anchors away from
		// the centre. Anchors at x -1 and 1 give an offset of 0.7.
		float sideOffset = (RightAnchor.position.x - LeftAnchor.position.x)/2*0.7f;
		
		GameObject bullet2 = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,
			                                                                   (MiddleAnchor != null)
			                                                                   ? MiddleAnchor.position -
			                                                                     new Vector3(
			                                                                           sideOffset,
			                                                                           0) +
			                                                                     new Vector3(0,
			                                                                           0.3f)
			                                                                   : _weaponTransform.position
			                                                                   - new Vector3(sideOffset, 0));
		
		// Right shot mirrors the left one.
		GameObject bullet3 = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,
			                                                                   (MiddleAnchor != null)
			                                                                   ? MiddleAnchor.position +
			                                                                     new Vector3(
			                                                                           sideOffset,
			                                                                           0) +
			                                                                     new Vector3(0,
			                                                                           0.3f)
			                                                                   :
			                                                                   _weaponTransform.position
			                                                                   + new Vector3(sideOffset, 0));

		// Controllers are looked up through the interface, so a prefab without one still spawns
		// but keeps its own damage.
		IBasePlayerBulletController controller1 =
			bullet1.GetComponent(typeof (IBasePlayerBulletController)) as IBasePlayerBulletController;
		IBasePlayerBulletController controller2 =
			bullet2.GetComponent(typeof (IBasePlayerBulletController)) as IBasePlayerBulletController;
		IBasePlayerBulletController controller3 =
			bullet3.GetComponent(typeof (IBasePlayerBulletController)) as IBasePlayerBulletController;
		
		if (controller1 != null) controller1.Damage = Damage;
		if (controller2 != null) controller2.Damage = Damage;
		if (controller3 != null) controller3.Damage = Damage;

		// The timer restarts from the current time rather than adding the interval, so the next
		// wait is measured from this frame and at most one volley fires per frame.
		_time = Time.time;
	}
}
