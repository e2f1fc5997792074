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
		if (_position >= 1) {
				_cycle = false;
		}

		if (_position <= 0) {
				_cycle = true;
		}

		if (_cycle) {
				_t += Time.deltaTime;
		}else{
				_t -= Time.deltaTime;
		}

		// Position is t − t²: 0 at t=0, a peak of 0.25 at t=0.5, and 0 again at t=1.
		_position = (-1f)*_t*_t+_t;
		TitlePic.transform.position = Vector3.Lerp (LeftAnchor.transform.position, RightAnchor.transform.position, _position);
	}
}
