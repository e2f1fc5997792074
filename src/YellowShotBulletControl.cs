/*
 * Enemy bullet that falls straight down at Velocity. On any collision it stops, damages an
 * IPlayerShip, triggers a PlayerShield hit and returns to the ObjectsCache.
 */
using UnityEngine;

public class YellowShotBulletControl : BaseEnemyBulletController {

private Rigidbody2D _rb;

private void Awake()
{
    _rb = gameObject.GetComponent<Rigidbody2D>();     
}

private void Start()
{  
    _rb.velocity = -Vector2.up * Velocity;
}
	
/// <summary>
/// Velocity is set again because pooled bullets are re-enabled, not re-created.
/// </summary>
private void OnEnable()
{
    _rb.velocity = -Vector2.up * Velocity;
}

private void Update ()
{
}
	
	
private void OnCollisionEnter2D (Collision2D coll)
{
	_rb.velocity = Vector2.zero;
	   
    IPlayerShip dmgScript = (coll.gameObject.GetComponent(typeof(IPlayerShip))) as IPlayerShip;
    if (dmgScript != null) dmgScript.TakeDamage(Damage);
            
	var playerShield = coll.gameObject.GetComponent<PlayerShield>();
	if(playerShield != null) playerShield.Collide();
            
    ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
}
}
