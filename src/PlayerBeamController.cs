/*
 * Player counterpart of the enemy beam. A coroutine started in Start waits StartDelay, then cycles
 * the beam off for OffTime and requests it on for OnTime; the start-up animation's completion is
 * what actually enables it. While enabled, Update raycasts upward from the emitter, stretches the
 * beam sprite to the hit, moves the blast there and applies frame-scaled damage to any IEnemy. It
 * has no death handler, and its cycle starts once, in Start, rather than on each enable.
 */
using System.Collections;
using UnityEngine;
using System;

class PlayerBeamController : BasePlayerBulletController
{
	public tk2dSlicedSprite Beam;
	
	public float OnTime;
	public float OffTime;
	public GameObject BeamBlastPrefab;
	public GameObject BeamBase;
	public GameObject BeamStartAnimation;
	public float BeamBaseYOffset;
	public float BeamStartAnimationYOffset;
	public float StartDelay;
	
	private bool _enabled;
	private GameObject _beamBlast;
	private GameObject _beamBase;
	private GameObject _beamStartAnimation;

	private Transform _beamBlastTransform;
	private Transform _cachedTransform;
	private Renderer _beamRenderer;
	private tk2dSpriteAnimator _beamStartAnimator;
	
	private event Action<bool> OnStateChange;
	
	// Use this for initialization
	void Start ()
	{
		_cachedTransform = transform;
		_beamRenderer = Beam.GetComponent<Renderer>();
		
		// Spawned at world (0, 50, 0), the same spot a miss moves it back to.
		_beamBlast = (GameObject)Instantiate(BeamBlastPrefab, new Vector3(0.0f, 50.0f, 0.0f), transform.rotation);
		_beamBlastTransform = _beamBlast.transform;
		_beamBlastTransform.parent = _cachedTransform;
		
		_beamBase = (GameObject)Instantiate(BeamBase, _cachedTransform.position + new Vector3(0, BeamBaseYOffset, -0.01f), _cachedTransform.localRotation);
		_beamStartAnimation = (GameObject)Instantiate(BeamStartAnimation, _cachedTransform.position + new Vector3(0, BeamStartAnimationYOffset, -0.01f), _cachedTransform.localRotation);
		
		_beamBase.transform.parent = _cachedTransform;
		_beamStartAnimation.transform.parent = _cachedTransform;
		
		_beamBase.SetActive(false);
		_beamRenderer.enabled = false;
		
		_beamStartAnimator = _beamStartAnimation.GetComponent<tk2dSpriteAnimator>();
		
		_beamStartAnimator.AnimationCompleted += delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			_beamStartAnimation.SetActive(false);
			_beamRenderer.enabled = true;
			_beamBlast.SetActive(true);
			_beamBase.SetActive(true);
			_enabled = true;
		};
		
		OnStateChange += delegate(bool state) {
			if(state) {
				_beamStartAnimation.SetActive(true);
				_beamStartAnimator.Play();
			}
			else {
				_beamRenderer.enabled = false;
				_beamBlast.SetActive(false);
				_beamBase.SetActive(false);
			}
		};

		StartCoroutine(BeamStateChanger());
	}
	
	void Update()
	{
		ResizeBeam(513);
	}
	
	private IEnumerator BeamStateChanger()
	{
		yield return new WaitForSeconds(StartDelay);
		while(true)
		{
			_enabled = false;
			// Each cycle first hides the beam and clears _enabled, so damage stops at once while
			// the next start animation is pending.
			OnStateChange.Invoke(false);
			yield return new WaitForSeconds(OffTime);
			OnStateChange.Invoke(true);
			yield return new WaitForSeconds(OnTime);
		}
	}
	
	private void ResizeBeam(int layerMask)
	{
		if(_enabled)
		{
			var laser = Physics2D.Raycast(_cachedTransform.position, _cachedTransform.up, Mathf.Infinity, layerMask);
			if(laser.collider != null)
			{
				// Stretches the beam so its height matches the vertical distance to the hit, with
				// a floor of 0.0001 so it never reaches zero.
				Beam.scale = new Vector3(Beam.scale.x, Mathf.Max(Mathf.Abs(Beam.scale.y * (laser.point.y - _cachedTransform.position.y) / (_beamRenderer.bounds.max.y - _beamRenderer.bounds.min.y)), 0.0001f));
				_beamBlastTransform.position = (Vector3)laser.point + new Vector3(0, 0, -0.1f);
				SendDamage(laser.collider);
			}
				
			else {
				// With no hit, the blast returns to its spawn point and the beam is rebuilt at a
				// fixed height of 3.
				_beamBlastTransform.position = new Vector3(0, 50, 0);
                Beam.scale = new Vector3(Beam.scale.x, 3);
                Beam.Build();
			}
				
		}
	}
	
	private void SendDamage(Collider2D dmgCollider)
	{
		// Scales the damage by frame time, so contact deals it per second.
		var realdamage = _damage * Time.deltaTime;
		var dmgScript = (dmgCollider.GetComponent(typeof(IEnemy))) as IEnemy;
        if (dmgScript != null) dmgScript.TakeDamage(realdamage);
	}
}
