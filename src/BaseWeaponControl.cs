using UnityEngine;

public class BaseWeaponControl : MonoBehaviour
{
	//Public Ammo Damage Status
	public BulletDamage Damage;

	//Weapon Count of projectiles at the same time
	public int Count = 1;
	//Weapons firerate
	[SerializeField]
	private float _fireRate;
	//For multiplying firerate
	public static float FireRateMultiplier = 1.0f;
	//For setting enables weapons
	public static bool FireEnabled = true;
	//Getter and setter for firerate
	public float FireRate
	{
		get
		{
			// The shared multiplier scales the period of every weapon at once; a value of 2 halves
			// the firing speed.
			return _fireRate * FireRateMultiplier;
		}
		set
		{
			_fireRate = value;
		}
	}
	
	private Transform _player;
	
	protected Transform LeftAnchor;
	protected Transform MiddleAnchor;
	protected Transform RightAnchor;
	// Use this for initialization
	protected void Awake ()
	{
		// Without an object named "Player" the anchors stay null, and subclasses that use them
		// unchecked will fail.
		GameObject player = GameObject.Find("Player");

		if(player == null) return;

		_player = player.transform;

		LeftAnchor = PlayerControl.Instance.LeftAnchor;
		MiddleAnchor = PlayerControl.Instance.MiddleAnchor;
		RightAnchor = PlayerControl.Instance.RightAnchor;

	}
}
