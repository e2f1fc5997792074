/*
 * Enemy beam weapon that cycles off and on. A coroutine waits StartDelay, then repeatedly switches
 * the beam off for OffTime and requests it on for OnTime. Turning it on plays a start-up
 * animation; only when that animation completes are the beam sprite, base and impact blast shown
 * and _enabled set. While enabled, Update raycasts along the emitter's up axis each frame,
 * stretches the beam to the hit point, moves the blast there and deals frame-scaled damage to any
 * IPlayerShip hit. When the parent EnemyControl dies, the cycle stops and the beam is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

class EnemyBeamBulletController : BaseEnemyBulletController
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
	
	/// <summary>
	/// Set only when the start animation completes, and cleared at each off phase and on death; it
	/// gates the raycast and the damage.
	/// </summary>
	private bool _enabled = false;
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
		
		_beamBlast = (GameObject)Instantiate(BeamBlastPrefab, new Vector3(0.0f, 50.0f, 0.0f), transform.rotation);
		_beamBlastTransform = _beamBlast.transform;
		_beamBlastTransform.parent = _cachedTransform;
		// Parks the blast below the emitter until the first hit moves it.
		_beamBlastTransform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);
		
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
		
		// Requires the emitter to have a parent transform.
		EnemyControl parentScript = this._cachedTransform.parent.GetComponent<EnemyControl>();
		if(parentScript != null) {
			parentScript.OnDeath += delegate {
                // Stopped by name because OnEnable started it by its string name.
                StopCoroutine("BeamStateChanger");
				if(_beamStartAnimator.Playing) {
					_beamStartAnimator.StopAndResetFrame();
				}
				_enabled = false;
				OnStateChange.Invoke(false);
			};
		}
	}
	
	void Update()
	{
		ResizeBeam(257);
	}
	
	private IEnumerator BeamStateChanger()
	{
		yield return new WaitForSeconds(StartDelay);
		while(true)
		{
			_enabled = false;
			OnStateChange.Invoke(false);
			yield return new WaitForSeconds(OffTime);
			// This only requests the beam, which fires after the start animation finishes, so the
			// visible on time is OnTime minus the animation length.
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
				// Scales Y by the ratio of the vertical hit distance to the current rendered
				// height; e.g. scale 2, a hit 6 units above and a height of 4 give 3. The 0.0001
				// floor keeps the scale from reaching zero.
				Beam.scale = new Vector3(Beam.scale.x, Mathf.Max(Mathf.Abs(Beam.scale.y * (laser.point.y - _cachedTransform.position.y) / (_beamRenderer.bounds.max.y - _beamRenderer.bounds.min.y)), 0.0001f));
				_beamBlastTransform.position = (Vector3)laser.point + new Vector3(0, 0, -0.1f);
				SendDamage(laser.collider);
			}
			else {
				_beamBlastTransform.localPosition = new Vector3(0, -100, 0);
                Beam.scale = new Vector3(Beam.scale.x, 3);
                Beam.Build();
			}
		}
	}
	
	private void SendDamage(Collider2D dmgCollider)
	{
		// Damage counts as per second: multiplying by the frame time applies it continuously while
		// the beam touches the target.
		var realdamage = Damage * Time.deltaTime;
		var dmgScript = (dmgCollider.GetComponent(typeof(IPlayerShip))) as IPlayerShip;
        if (dmgScript != null) dmgScript.TakeDamage(realdamage);
	}
	
	void OnEnable()
	{
		StartCoroutine("BeamStateChanger");
	}
	
	void OnDisable()
	{
		if(_beamStartAnimation != null) _beamStartAnimation.SetActive(false);
	}
}
