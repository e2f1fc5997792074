/*
 * BulletML-driven player bullet. On hitting an Enemy-tagged trigger it damages that IEnemy,
 * freezes in place and plays its impact animation, then returns itself to the ObjectsCache when
 * the animation completes. Start and OnEnable reset the animation and set _canMove again, so
 * pooled bullets start fresh.
 */
using UnityEngine;
using System.Collections;
using Pixelnest.BulletML;

public class PlayerBulletMLBulletControl : RigidbodyBulletScript, IBasePlayerBulletController {
    [SerializeField]
    protected BulletDamage _damage;
    public BulletDamage Damage { get { return _damage; } set { _damage = value; } }
    
    protected tk2dSpriteAnimator _anim;

    #region SIMPLE_METHODS
    protected override void Awake()
    {
        _anim = GetComponent<tk2dSpriteAnimator>();
		base.Awake();
    }

    protected virtual void Start()
    {
        _anim.StopAndResetFrame();
		_canMove = true;
    }

    protected virtual void OnEnable()
    {
        _anim.StopAndResetFrame();
		_canMove = true;
    }
    #endregion

    #region ON_COLLISION

    protected override void OnTriggerEnter2D (Collider2D coll)
    {
        // Every collider not tagged Enemy is ignored, so other triggers pass through.
        if(coll.tag != "Enemy")  return;
        
        IEnemy dmgScript = (coll.gameObject.GetComponent(typeof(IEnemy))) as IEnemy;
        if (dmgScript != null) dmgScript.TakeDamage(Damage); else Debug.Log("non enemy collide!");
        
        _cachedRigidbody.velocity = Vector2.zero;

        _anim.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
        };
        _anim.Play();
        // Stays cleared until OnEnable sets it again when the bullet is reused.
        _canMove = false;

    }
    #endregion
    
    private IEnumerator wait(System.Action action)
    {
        yield return new WaitForSeconds(0.1f);
        action();
    }
}
