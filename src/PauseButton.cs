/*
 * Opens the pause menu when this object is hit by the raycast that calls
 * OnPlayerMovementControllerRaycastHit.
 */
using UnityEngine;

public class PauseButton : PlayerMovementControllerRaycastable 
{
	public override void OnPlayerMovementControllerRaycastHit()
	{
		PauseMenu.Instance.Show();
	}
}
