/*
 * Player projectile that flies straight up at Velocity and damages the first IEnemy it hits with
 * the inherited Damage. After a hit it stops and plays its impact animation, then returns itself
 * to the shared ObjectsCache.
 */
using UnityEngine;

public class BluePlasmaBulletControl : BasePlayerBulletController
{
	public float Velocity;
	
	private Rigidbody2D _rb;
	private tk2dSpriteAnimator _anim;
	
	private void Awake()
	{
        _rb = GetComponent<Rigidbody2D>();
        _anim = GetComponent<tk2dSpriteAnimator>();        
	}
	
	private void Start()
	{
		_anim.StopAndResetFrame();
		_rb.velocity = Vector2.up * Velocity;
	}
	
	/// <summary>
	/// Repeats Start's reset because pooled bullets are re-enabled, not re-created, and Start runs
	/// only once per instance.
	/// </summary>
	private void OnEnable() 
	{
		_anim.StopAndResetFrame();
	   _rb.velocity = Vector2.up * Velocity; 
	}
	
	private void OnCollisionEnter2D (Collision2D coll)
	{
		
        IEnemy dmgScript = (coll.gameObject.GetComponent(typeof(IEnemy))) as IEnemy;
        if (dmgScript != null) dmgScript.TakeDamage(Damage);
		
		_rb.velocity = Vector2.zero;
		
		// The handler is assigned with = rather than added, so a second collision replaces it
		// instead of queuing a second disable.
		_anim.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
		};
		_anim.Play();
	}
}
