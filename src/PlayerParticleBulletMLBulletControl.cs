/*
 * Particle-trailed player bullet. On any trigger it stops its particles, deals damage at most once
 * per activation and halts, then plays its impact clip. After that it hides the sprite and waits
 * two more seconds before returning to the ObjectsCache.
 */
using System.Collections;
using UnityEngine;

public class PlayerParticleBulletMLBulletControl : PlayerBulletMLBulletControl {
	public ParticleSystem Particles;
	private bool _candamage;
	#region SIMPLE_METHODS
	
	protected override void Start()
	{
		_anim.Sprite.color = Color.white;
		base.Start();
	}
	
	protected override void OnEnable()
	{
		_anim.Sprite.color = Color.white;
		base.OnEnable();
		// Re-armed on each activation, because the flag blocks repeat damage from later triggers.
		_candamage = true;
	}
	
	#endregion
    #region ON_COLLISION

    protected override void OnTriggerEnter2D (Collider2D coll)
    {
		Particles.Stop(true);
		IEnemy dmgScript = (coll.gameObject.GetComponent(typeof(IEnemy))) as IEnemy;
        if (dmgScript != null && _candamage) dmgScript.TakeDamage(Damage);
        _candamage = false;
        _cachedRigidbody.velocity = Vector2.zero;
        _canMove = false;
		_anim.Play();
		// Clip length in seconds; e.g. 12 frames at 24 fps gives 0.5.
		float time = _anim.CurrentClip.frames.Length/_anim.CurrentClip.fps;
		StartCoroutine(Pause(time, 2f));
    }

	IEnumerator Pause(float time, float additiv)
	{
		yield return new WaitForSeconds(time);
		_anim.Sprite.color = Color.clear;
		yield return new WaitForSeconds(additiv);
		ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
	}
	#endregion
}
