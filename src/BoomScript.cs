/*
 * Drives one pooled explosion effect, counting time in FrameCounter frames. Each enable turns on
 * any bullet emitters on the object, plays the start clip and the sound, and schedules a screen
 * shake after BoomDelayFrames. Once the boom window passes, Update turns the emitters off, plays
 * the finish clip and hooks AnimationCompleted, which returns the object to the shared cache.
 */
using System.Collections;
using Pixelnest.BulletML;
using UnityEngine;

[AddComponentMenu("2D Toolkit/Sprite/tk2dSpriteAnimatorr")]
public class BoomScript : MonoBehaviour
{
	public int BoomFrames;

	private int _created;
	public tk2dSpriteAnimator Animator;
	public string StartAnimation;
	public string FinishAnimation;

	public float Shakelength;
	public float Shakedeltatime;
	public float Shakedeltacoord;

	public int BoomDelayFrames;

	public string SFXname;

	private BaseEnemyBulletMLWeaponControl _bulletMlWeaponControl;
	private BulletSourceScript _bulletSourceScript;
	private PlayerControl _player;


	void Awake ()
	{
		this._bulletMlWeaponControl = this.GetComponent<BaseEnemyBulletMLWeaponControl> ();
		this._bulletSourceScript = this.GetComponent<BulletSourceScript> ();
		_player = FindObjectOfType<PlayerControl> ();
	}

	void OnEnable ()
	{
		if (this._bulletMlWeaponControl != null)
			this._bulletMlWeaponControl.enabled = true;

		if (this._bulletSourceScript != null)
			this._bulletSourceScript.enabled = true;

		// Clears the handler set by Update in an earlier use of this pooled object, so that
		// finishing the start clip does not disable it at once.
		this.Animator.AnimationCompleted = (animator, clip) => { };
		this.Animator.Play (this.StartAnimation);
		this._created = FrameCounter.Frame;

		StartCoroutine (Delay (BoomDelayFrames, () =>
			{
				_player.ShakeScreen(Shakelength, Shakedeltatime, Shakedeltacoord);
			}));

		SoundManager.PlaySFX (SFXname);
	}

	void AnimationCompleted (tk2dSpriteAnimator tk2DSpriteAnimator, tk2dSpriteAnimationClip tk2DSpriteAnimationClip)
	{
		ObjectsCache.SharedObjectsCache.DisableObject (this.gameObject);
	}

	void Update ()
	{
		// Strictly greater: with _created at 100 and BoomFrames 5, this first fires at frame 106.
		if (FrameCounter.Frame - this._created > this.BoomFrames) {
			if (this._bulletMlWeaponControl != null)
				this._bulletMlWeaponControl.enabled = false;
			if (this._bulletSourceScript != null)
				this._bulletSourceScript.enabled = false;
			this.Animator.Play (FinishAnimation);
			this.Animator.AnimationCompleted = this.AnimationCompleted;
		}
	}

	IEnumerator Delay (int delay, System.Action onComplete = null)
	{
		var startframe = FrameCounter.Frame;
		// With delay 3 started at frame 10, the callback runs at frame 13; a delay of 0 or less
		// runs it without yielding.
		while (FrameCounter.Frame - startframe < delay) {
			yield return null;
		}
		if (onComplete != null)
			onComplete ();
	}


}
