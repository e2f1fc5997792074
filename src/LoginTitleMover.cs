using UnityEngine;

public class LoginTitleMover : MonoBehaviour {
	
	public GameObject LeftAnchor;
	public GameObject RightAnchor;
	public GameObject TitlePic;

	float _position;
	float _t;
	bool _cycle = true;

	void Start () {

	}
	
	void Update () {
		if (_t >= 1) {
				_cycle = false;
		}

		if (_t <= 0) {
				_cycle = true;
		}

		if (_cycle) {
				_t += Time.deltaTime;
		}else{
				_t -= Time.deltaTime;
		}

		// Position is 2t − t²: 0 at t=0, easing into 1 at t=1, where _t turns back.
		_position = (-1f)*_t*_t+2*_t;
		TitlePic.transform.position = Vector3.Lerp (LeftAnchor.transform.position, RightAnchor.transform.position, _position);
	}
}
