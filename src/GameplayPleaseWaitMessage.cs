/*
 * Keeps a static reference to the live instance, set in Awake after the base setup and cleared on
 * destroy so a destroyed object is not returned.
 */
using UnityEngine;

public class GameplayPleaseWaitMessage : GameplayWindowControllerBase {

	private static GameplayPleaseWaitMessage _instance;
	public static GameplayPleaseWaitMessage Instance { 
		get { return _instance; }
	}

	private void Awake()
	{
		base.Awake();
		_instance = this;
	}
	private void OnDestroy()
	{
		_instance = null;
	}
}
