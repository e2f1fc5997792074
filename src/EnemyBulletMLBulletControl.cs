/*
 * BulletML-driven enemy bullet. On any trigger contact it stops, damages an IPlayerShip, triggers
 * a PlayerShield's hit animation and returns itself to the ObjectsCache.
 */
using UnityEngine;
using Pixelnest.BulletML;

public class EnemyBulletMLBulletControl : RigidbodyBulletScript, IBaseEnemyBulletController {
    [SerializeField]
	float _damage = 0;
    public float Damage { get { return _damage; } set { _damage = value; } }

    [SerializeField] 
    float velocity;
    /// <summary>
    /// The serialized speed, scaled by the shared BaseEnemyBulletController.VelocityMultipier.
    /// </summary>
    public float Velocity { get { return velocity * BaseEnemyBulletController.VelocityMultipier; } }
    

#region ON_COLLISION

protected override void OnTriggerEnter2D (Collider2D coll)
{
	_cachedRigidbody.velocity = Vector2.zero;

    IPlayerShip dmgScript = (coll.gameObject.GetComponent(typeof(IPlayerShip))) as IPlayerShip;
    if (dmgScript != null) dmgScript.TakeDamage(Damage);
			
	var playerShield = coll.gameObject.GetComponent<PlayerShield>();
	if(playerShield != null) playerShield.Collide();
			
	// This runs for any trigger contact, not only the player or a shield.
	ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
}

#endregion
}
