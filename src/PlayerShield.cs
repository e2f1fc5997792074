/*
 * Shield hit effect. Collide plays its animation; when the animation finishes it is reset and the
 * Parent object is returned to the ObjectsCache.
 */
using UnityEngine;

class PlayerShield : MonoBehaviour {
	public GameObject Parent;
	public tk2dSpriteAnimator Anim;
	
	#region SIMPLE_METHODS
	private void OnEnable()
	{
		Anim.StopAndResetFrame();
	}
	
	// Use this for initialization
	private void Awake ()
	{
		Anim.AnimationCompleted += delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) 
		{
			Anim.StopAndResetFrame();
			ObjectsCache.SharedObjectsCache.DisableObject(Parent);
		};
	}
	#endregion
	
	public void Collide()
	{
		Anim.Play();
	}
}
