/*
 * Drives the player ship from the mouse in the editor, or from one touch on devices; touches are
 * first offered to HUD buttons under the HUD camera. Each frame it clamps a target position to the
 * play area, picks a banking sprite from smoothed horizontal movement, and sets the rigidbody
 * velocity toward the target, snapping to it when close. EndLevel turns off this per-frame control
 * and hands the ship to the FlyAway coroutine. LoadMaterials picks the slide effect's material and
 * size from the current hull.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMovementController : MonoBehaviour {
	
	public Camera HudCamera;
	public tk2dSprite ShipSprite;
	public ParticleSystem PlayerSlide;
	public ParticleSystem PlayerSlide2;
	public ParticleSystem PlayerSlide3;
	
	private Vector3 _targetPosition;
	private Vector3 _touchOffset;
	private float _speed;
	
	private Transform _playerTransform;
	private Transform _hudCameraTransform;
	private Rigidbody2D _playerRb;
	/// <summary>
	/// Finger id of the touch steering the ship, or null when no finger owns it, so only the first
	/// non-button touch steers.
	/// </summary>
	private int? _shipControlTouchId = null;
	private readonly ShipSpriteChecker _shipSpriteChecker = new ShipSpriteChecker();
	
	private void Awake() {
		_playerTransform = transform;
		_hudCameraTransform = HudCamera.transform;
		_playerRb = GetComponent<Rigidbody2D>();
		_speed = 50.0f;
		StartCoroutine(LoadMaterials());
	}
	
	private bool RaycastButton(Touch touch) {
		return RaycastButton(touch.position);
	}

	private bool RaycastButton(Vector3 position) {
		RaycastHit hit;
		// Casts along +Z from the touch's world point on the HUD camera, limited to its far clip
		// plane and culling mask.
		Physics.Raycast(HudCamera.ScreenToWorldPoint(position), new Vector3(0, 0, 1), out hit, HudCamera.farClipPlane, HudCamera.cullingMask);
		if(hit.collider == null) {
			return false;
		}
		else {
			PlayerMovementControllerRaycastable[] scripts = hit.collider.GetComponents<PlayerMovementControllerRaycastable>();
			if(scripts.Length < 1) {
				return false;
			}
			else {
				// Every raycastable component on the hit collider is notified, and any hit that
				// has one counts as a button press.
				foreach(PlayerMovementControllerRaycastable script in scripts) {
					if(script != null) {
						script.OnPlayerMovementControllerRaycastHit();
					}
				}
				return true;
			}
		}
	}
	
	private void Update() {
		
		if(Application.isEditor) {
			if(Input.GetMouseButtonDown(0)) {
				RaycastButton(Input.mousePosition);
			}
			var temp = HudCamera.ScreenToWorldPoint(Input.mousePosition);
			_targetPosition = new Vector3(temp.x, temp.y, 0);
		}
		else {
			foreach(Touch currentTouch in Input.touches) {
				switch(currentTouch.phase) {
				case TouchPhase.Began:
					// A touch that starts on a button never steers the ship.
					if(!RaycastButton(currentTouch)) {
						if(!_shipControlTouchId.HasValue) {
							_shipControlTouchId = currentTouch.fingerId;
							// Stores the ship's offset from the finger, so the ship follows the
							// drag without jumping under the finger.
							_touchOffset = _playerTransform.position - HudCamera.ScreenToWorldPoint(currentTouch.position);
							_targetPosition = (HudCamera.ScreenToWorldPoint(currentTouch.position) + _touchOffset);
						}
					}
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					if(_shipControlTouchId.HasValue && currentTouch.fingerId == _shipControlTouchId.Value) {
						_targetPosition = (HudCamera.ScreenToWorldPoint(currentTouch.position) + _touchOffset);
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					// Only releasing the steering finger frees control, and the ship keeps heading
					// to the last target.
					if(_shipControlTouchId.HasValue && currentTouch.fingerId == _shipControlTouchId.Value) {
						_shipControlTouchId = null;
					}
					break;
				}
			}
		}
		
		var beforeClamp = _targetPosition;
		
		if(_targetPosition.x < -7.0f) { _targetPosition.x = -7.0f; }
		else if(_targetPosition.x > 7.0f) { _targetPosition.x = 7.0f; }
			
		if(_targetPosition.y < -11.5f) { _targetPosition.y = -11.5f; }
		else if(_targetPosition.y > 12.0f) { _targetPosition.y = 12.0f; }
			
		_targetPosition.z = 0.0f;
		
		var clampCorrection = _targetPosition - beforeClamp;
		
		// Folds the clamp into the offset, so dragging past an edge and back responds at once;
		// e.g. a target x of 9 clamped to 7 shifts the offset by -2.
		_touchOffset += clampCorrection;
				
		var direction = (_targetPosition - _playerTransform.position).normalized;
		var distance = Vector3.Distance(_playerTransform.position, _targetPosition);
		
		// The tilt depends on the horizontal gap: above 0.3 gives the strong tilt, above 0.1 the
		// light tilt, and anything else is centered.
		var diff = Mathf.Abs(_playerTransform.position.x - _targetPosition.x);
		if(diff > 0.3f) {
			_shipSpriteChecker.Set(direction.x < 0 ? ShipSpriteChecker.ShipRotation.Left02 : ShipSpriteChecker.ShipRotation.Right02);
		}
		else if(diff > 0.1f) {
			_shipSpriteChecker.Set(direction.x < 0 ? ShipSpriteChecker.ShipRotation.Left01 : ShipSpriteChecker.ShipRotation.Right01);
		}
		else {
			_shipSpriteChecker.Set(ShipSpriteChecker.ShipRotation.Center);
		}
		
		// Position comes from the smoothed value, so the sprite eases between tilts over several
		// frames.
		switch(_shipSpriteChecker.Position) {
		case ShipSpriteChecker.ShipRotation.Center:
			ShipSprite.SetSprite("center");
			break;
		case ShipSpriteChecker.ShipRotation.Left01:
			ShipSprite.SetSprite("left01");
			break;
		case ShipSpriteChecker.ShipRotation.Left02:
			ShipSprite.SetSprite("left02");
			break;
		case ShipSpriteChecker.ShipRotation.Right01:
			ShipSprite.SetSprite("right01");
			break;
		case ShipSpriteChecker.ShipRotation.Right02:
			ShipSprite.SetSprite("right02");
			break;
		}
		
		// When one frame at _speed would overshoot, the ship snaps to the target and stops instead
		// of passing it.
		if(distance > _speed * Time.deltaTime) {
			_playerRb.velocity = direction * _speed;		
		}
		else {
			_playerRb.velocity = Vector2.zero;				
			_playerTransform.position = _targetPosition;	
		}
	}
	
	public void EndLevel() {
		enabled = false;
		ShipSprite.SetSprite("center");
		PlayerSlide.gameObject.SetActive(true);
		PlayerSlide3.gameObject.SetActive(true);
		StartCoroutine(FlyAway());
	}
	
	public IEnumerator LoadMaterials()
	{
		// The material path is the hull name followed by Slide, under Materials.
		ResourceRequest materialRes = Resources.LoadAsync<Material>("Materials/"+PlayerInfoBuffer.Hull.Name+"Slide");
		
		PlayerSlide.GetComponent<Renderer>().material = materialRes.asset as Material;
		
		// Hull names not listed keep the particle system's existing start size.
		switch (PlayerInfoBuffer.Hull.Name)
		{
		case "Deceiver":
			PlayerSlide.startSize = 4f;
			break;
		case "Enigma":
			PlayerSlide.startSize = 4f;
			break;
		case "FullFrontal":
			PlayerSlide.startSize = 5f;
			break;
		case "Hornet":
			PlayerSlide.startSize = 4f;
			break;
		case "Liberator":
			PlayerSlide.startSize = 4f;
			break;
		case "Pelican":
			PlayerSlide.startSize = 3f;
			break;
		case "Revenant":
			PlayerSlide.startSize = 3.5f;
			break;
		case "Solarius":
			PlayerSlide.startSize = 3.5f;
			break;
		case "Taurus":
			PlayerSlide.startSize = 4f;
			break;
		case "Thunderbolt":
			PlayerSlide.startSize = 4f;
			break;
		case "Warthog":
			PlayerSlide.startSize = 4f;
			break;
		case "Wasp":
			PlayerSlide.startSize = 3.5f;
			break;
		}
		
		yield return materialRes;
	}
	
	public IEnumerator FlyAway()
	{
		SoundManager.PlaySFX("MissionComplete");
		SoundManager.PlaySFX("WarpJump");
		
		_playerRb.velocity = Vector2.zero;
		// Starting at -0.05 and adding 0.001 over 80 steps, the ship first moves down its own up
		// axis, then creeps up, ending at 0.03 per step.
		float speed = -0.05f;

		for (int i = 0; i < 80; i++)
		{
			speed = speed + 0.001f;
			_playerTransform.Translate(0.0f, speed, 0.0f);
			yield return new WaitForSeconds(0.04f);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		PlayerSlide2.gameObject.SetActive(true);
		// Never ends: the ship speeds up by 0.06 every 0.02 seconds until the game object is
		// deactivated or destroyed.
		while(true)
		{
			speed = speed + 0.06f;
			_playerTransform.Translate(0.0f, speed, 0.0f);
			yield return new WaitForSeconds(0.02f);
		}
	}
		
	/// <summary>
	/// Smooths banking. Set eases a value in -1..1 toward the requested tilt, and Position maps
	/// that value back to a tilt by thresholds.
	/// </summary>
	private class ShipSpriteChecker {
		internal enum ShipRotation {
			Left02, Left01, Center, Right01, Right02
		}
		
		private float _position = 0.0f;
		
		public ShipRotation Position {
			get {
				if(_position < -0.5f) { return ShipRotation.Left02; }
				else if(_position < -0.1f) { return ShipRotation.Left01; }
				else if(_position > 0.5f) { return ShipRotation.Right02; }
				else if(_position > 0.1f) { return ShipRotation.Right01; }
				else { return ShipRotation.Center; }
			}
		}
		
		public void Set(ShipRotation value) {
			float rValue = 0.0f;
			switch(value) {
			default:
			case ShipRotation.Center:
				rValue = 0.0f;
				break;
			case ShipRotation.Left01:
				rValue = -0.5f;
				break;
			case ShipRotation.Left02:
				rValue = -1.0f;
				break;
			case ShipRotation.Right01:
				rValue = 0.5f;
				break;
			case ShipRotation.Right02:
				rValue = 1.0f;
				break;
			}
			// Each frame it moves 5 × frame time of the way; e.g. at 60 fps, going from 0 toward
			// 1, it reaches about 0.083 after one frame, which is still Center because that needs
			// above 0.1.
			_position = Mathf.Lerp(_position, rValue, 5.0f * Time.deltaTime);
		}
	}
}
