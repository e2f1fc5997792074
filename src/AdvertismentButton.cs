/*
 * Opens an advertisement link in the system browser when OpenUrl is called, using the Android URL
 * stored at Start.
 */
using System;
using UnityEngine;

public class AdvertismentButton : MonoBehaviour
{    
	public String AndroidAdvURL;
    public String AndroidAdvURLFree;
    
	public String AppleAdvURL;
    public String AppleAdvURLFree;
    
    public bool RateButton = false;

	private String AdvURL;

	void Start ()
	{
		AdvURL = AndroidAdvURL;
	}

	public void OpenUrl()
	{
		Application.OpenURL (AdvURL);
	}
}
