/*
 * Loads the MainMenu scene whenever AdManager reports that an ad finished, whether or not it was
 * shown, and unsubscribes on destroy.
 */
#region Using
using UnityEngine;
#endregion

public class GameplayAds : MonoBehaviour
{	
	#region MonoBehaviour Methods
	void Awake()
	{
		AdManager.OnAdFinished += OnInterstitialVideoFinished;
	}
	
	void OnDestroy()
	{
		AdManager.OnAdFinished -= OnInterstitialVideoFinished;
	}
	#endregion

	#region Listeners
	void OnInterstitialVideoFinished(bool ad_shown)
	{
		Application.LoadLevel("MainMenu");
	}
	#endregion
}
