/*
 * Slides this object sideways by the first touch's horizontal movement, in pixels per frame.
 */
using UnityEngine;

public class HullShowcaseScroller : MonoBehaviour {

	Touch touch;

	void Start () {
	
	}
	
	
	void Update () {
		if (Input.touchCount > 0){
			touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved ){
				gameObject.transform.localPosition += new Vector3(touch.deltaPosition.x,0f,0f);
			}
		}
	}
}
