/*
 * Each time the object is enabled, plays the sprite animation and an explosion sound, then returns
 * the object to ObjectsCache when the clip completes.
 */
using UnityEngine;

public class ExplosionController : Explosion {

    public tk2dSpriteAnimator Animation;
	
	void Start () {
		// The handler is subscribed once, in Start, so re-enabling adds no duplicate handlers.
		Animation.AnimationCompleted += delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			animator.StopAndResetFrame();
			ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
		};
	}
	void OnEnable()
	{
		Animation.Play();
		GameplaySoundManager.ExplosionSound(SoundManager.LoadFromGroup ("Explosions").name);
	}

}
