/*
 * Base for explosion objects, holding a Speed vector that is stored and read back unchanged.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	private Vector3 _speed;

	public Vector3 Speed { get { return _speed; } set { _speed = value; } }
}
