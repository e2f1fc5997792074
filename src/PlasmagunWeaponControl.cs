/*
 * Fires one volley per FireRate seconds from points laid out by Count between the player's
 * anchors. Fire spawns each shot at its point raised by YOffset and copies Damage onto it.
 */
using UnityEngine;

public class PlasmagunWeaponControl : BaseWeaponControl
{
	public GameObject ProjectilePrefab;
	public float YOffset;
	
	private float _time;
	private Transform _weaponTransform;
	private int _weaponNum = 1;
	// Awake
	// Use this for initialization
	void Awake ()
	{
		base.Awake();
		Debug.Log(MiddleAnchor != null);
		
		_time = Time.time;
		_weaponTransform = transform;
	}

	// Update
	// Update is called once per frame
	void Update ()
	{
		// The interval is not divided by Count, and nothing fires until all three anchors exist. A
		// Count outside 1 to 4 fires nothing but still restarts the timer.
		if (!FireEnabled || (Time.time - _time) < (FireRate) || MiddleAnchor == null || LeftAnchor == null || RightAnchor == null) return;

		if (Count == 1 || Count == 3)
		{
			Fire(MiddleAnchor.position);
			if (Count == 3)
			{
				// Count 3 adds shots halfway in x and one third in y toward each side anchor. With
				// middle (0,0) and left (-1.2,-0.3), the left shot lands at (-0.6,-0.1).
				Fire(MiddleAnchor.position + new Vector3((LeftAnchor.position.x - MiddleAnchor.position.x)/2, (LeftAnchor.position.y - MiddleAnchor.position.y)/3));
				Fire(MiddleAnchor.position + new Vector3((RightAnchor.position.x - MiddleAnchor.position.x)/2, (RightAnchor.position.y - MiddleAnchor.position.y)/3));
			}
		}
		else if (Count == 2 || Count == 4)
		{
			// Even counts place the inner pair one third of the way toward each side anchor, and
			// Count 4 also fires from the side anchors themselves.
			Fire(MiddleAnchor.position + new Vector3((LeftAnchor.position.x - MiddleAnchor.position.x)/3, (LeftAnchor.position.y - MiddleAnchor.position.y)/3));
			Fire(MiddleAnchor.position + new Vector3((RightAnchor.position.x - MiddleAnchor.position.x)/3, (RightAnchor.position.y - MiddleAnchor.position.y)/3));
			if (Count == 4)
			{
				Fire(LeftAnchor.position);
				Fire(RightAnchor.position);
			}
		}

		_time = Time.time;
	}

	private void Fire(Vector3 coords)
	{
		GameObject bullet = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,
		                                                                      coords + new Vector3(0, YOffset));

		IBasePlayerBulletController controller =
			bullet.GetComponent(typeof (IBasePlayerBulletController)) as IBasePlayerBulletController;

		if (controller != null) controller.Damage = Damage;
	}
}
