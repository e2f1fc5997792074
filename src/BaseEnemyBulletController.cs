/*
 * Holds a bullet's serialized damage and speed; Velocity scales the stored speed by a static
 * multiplier shared by every bullet.
 */
using UnityEngine;

public class BaseEnemyBulletController : MonoBehaviour, IBaseEnemyBulletController {
	[SerializeField]
	private float _damage;
	
    public static float VelocityMultipier = 1f;

	public float Damage {
		get {
			return this._damage;
		}
		set {
			this._damage = value;
		}
	}

	[SerializeField]
	private float velocity;
	public float Velocity {
		get {
			return velocity * VelocityMultipier;
		}
	}
}
