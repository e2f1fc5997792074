/*
 * Each frame checks for an Escape key press and toggles the assigned pause menu.
 */
using UnityEngine;

public class BackButtonController : MonoBehaviour {

	public GameObject Dialog;
	public GameObject TutDialog;
	public PauseMenu Pausemenu;

	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Pausemenu.Toggle();
		}
	}
}
