/*
 * Fires pairs of pooled projectiles from the left and right player anchors on a timer and copies
 * this weapon's Damage onto each one. Awake runs the base anchor lookup and starts the timer.
 * Update skips frames until the interval has passed and the shared FireEnabled flag is set.
 */
using UnityEngine;

public class DualPulseLaserWeaponControl : BaseWeaponControl
{
	public GameObject ProjectilePrefab;
	
	/// <summary>
	/// Time of the last pair. Starting it in Awake delays the first pair by one interval.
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
		// Pairs come every FireRate/Count seconds, with FireRate already scaled by the static
		// multiplier. FireRate 1 with Count 2 gives a pair every half second.
		if (((Time.time - _time) < (FireRate/Count)) || !FireEnabled) return;
		
		// Each shot spawns 0.3 above its anchor. If that anchor was not found, it falls back to
		// this object's position shifted 1 unit outward on its own side.
		GameObject leftBullet = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,
			                                                                      (LeftAnchor != null)
			                                                                      ? LeftAnchor.position +
			                                                                        new Vector3(0,
			                                                                              0.3f)
			                                                                      :
			                                                                      _weaponTransform
				                                                                      .position +
			                                                                      new Vector3(
			                                                                            -1, 0)
			);
		
		GameObject rightBullet = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,
			                                                                       (RightAnchor !=
			                                                                        null)
			                                                                       ? RightAnchor
				                                                                         .position +
			                                                                         new Vector3(
			                                                                               0,
			                                                                               0.3f)
			                                                                       :
			                                                                       _weaponTransform
				                                                                       .position +
			                                                                       new Vector3(
			                                                                             1, 0));

		// Prefabs without the bullet controller interface still spawn but keep their own damage
		// value.
		IBasePlayerBulletController controller1 =
			leftBullet.GetComponent(typeof (IBasePlayerBulletController)) as IBasePlayerBulletController;
		IBasePlayerBulletController controller2 =
			rightBullet.GetComponent(typeof (IBasePlayerBulletController)) as IBasePlayerBulletController;

		if (controller1 != null) controller1.Damage = Damage;
		if (controller2 != null) controller2.Damage = Damage;

		// The wait is measured from this frame, so a long frame delays later pairs instead of
		// firing extra pairs to catch up.
		_time = Time.time;
	}
}
