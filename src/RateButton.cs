/*
 * Opens the store rating link and then stays hidden. Clicking marks the player as rated, saves the
 * local model and deactivates the button, which is also hidden at Start in later sessions.
 */
using UnityEngine;

public class RateButton : MonoBehaviour {

	public string AndroidLink;
	public string IPhoneLink;
	
	void Start () {
		gameObject.GetComponent<tk2dUIItem>().OnClick += OpenLink;
		CheckState();
	}
	
	public void OpenLink() {
		UserController.LocalModel.Rated = true;
		UserController.LocalModel.WriteChanges();
		CheckState();
		// The iPhone link is used only on the iPhone player and only when set; otherwise the
		// Android link is used.
		bool useIPhoneLink = Application.platform == RuntimePlatform.IPhonePlayer && !string.IsNullOrEmpty(IPhoneLink);
		Application.OpenURL(useIPhoneLink ? IPhoneLink : AndroidLink);
	}
	
	private void CheckState() {
		gameObject.SetActive(!UserController.LocalModel.Rated);
	}
    
}
