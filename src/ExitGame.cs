using UnityEngine;

public class ExitGame : MonoBehaviour {

	public ExitGame()
	{
	}

		// Use this for initialization
	void Start () {
	
	}	

	// Update is called once per frame
	void Update () {
		// Escape, which is also the Android back key, quits the application.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
        }
    }
}
