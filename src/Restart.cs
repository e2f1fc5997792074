/*
 * Loads LoginScene whenever the tk2dUIItem on the same object is clicked.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{
	
	
	void Start ()
	{
		this.GetComponent<tk2dUIItem> ().OnClick += () => {
			Application.LoadLevel ("LoginScene");
		};
	}
}
