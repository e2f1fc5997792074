/*
 * Base for HUD elements that PlayerMovementController notifies when a click or touch raycast hits
 * them.
 */
using UnityEngine;

public abstract class PlayerMovementControllerRaycastable : MonoBehaviour {
	public abstract void OnPlayerMovementControllerRaycastHit();
}
