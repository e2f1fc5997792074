/*
 * Switches straight to the LoginScene scene as soon as this starts.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {
	
	void Start () {
		Application.LoadLevel ("LoginScene");
	}
}
