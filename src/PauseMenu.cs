/*
 * Runs the in-game pause window as a single instance reachable through Instance. Showing it
 * freezes game time, and hiding it restores time unless the bombs shop is still open. Start wires
 * the sound toggle, which saves the music setting, along with the Resume and Quit buttons. Quit is
 * hidden in the tutorial and otherwise ends the run through the lose window.
 */
using UnityEngine;
using Assets.Scripts.Base.Network;

public class PauseMenu : GameplayWindowControllerBase
{
	public tk2dUIItem ResumeButton;
	public tk2dUIItem QuitButton;
    private PlayerControl _player;
	public GameObject SoundButton;
	public GameObject Crossout;

    public GameplayDialogController Dialogs;

    public GameplayTutorialDialogs TutDialogs;

    private static PauseMenu _instance;

    public static PauseMenu Instance
    {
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

	// Use this for initialization
	void Start ()
	{
        _player = FindObjectOfType<PlayerControl>();
		if (SoundManager.IsMuted())
			Crossout.SetActive (true);
		else
			Crossout.SetActive (false);

		// After the toggle, the crossout follows the music mute state and the choice is written to
		// local storage.
		SoundButton.GetComponent<tk2dUIItem> ().OnClick += delegate {
			SoundManager.MuteMusic();		
			if (SoundManager.IsMusicMuted() == true)
			{
				    UserController.LocalModel.Music = false;
					UserController.LocalModel.WriteChanges();
					Crossout.SetActive(true);
               
			}
			else{
                    UserController.LocalModel.Music = true;
					UserController.LocalModel.WriteChanges();
					Crossout.SetActive(false);
			}			
		};

        ResumeButton.OnClick += Hide;
		if (PlayerInfoBuffer.Level == -1)
			QuitButton.gameObject.SetActive(false);

        else
            QuitButton.OnClick += delegate
            {
                _player.ExplosionObject.SetActive(false);
                _player.ExplosionObject2.SetActive(false);
                Hide();
                GameplayBombsShop.Instance.Hide();
                GameplayGoodiesShop.Instance.Hide();
                Shop.ShowLoseWindow();
            };
	}

    public void Show()
    {
        // Pausing is refused while a win, fail, revive, message or dialog window is up, so those
        // windows keep control of the time scale.
        if (WinFailWindow.WinScreen.IsShown || WinFailWindow.FailScreen.IsShown || MessageBox.Count > 0 || Dialogs.Shown || TutDialogs.Shown || ReviveMenu.Instance.IsShown)
            return;
        base.Show();
        Time.timeScale = 0.0f;
    }

    public void Hide()
    {
        base.Hide();
        // An open bombs shop keeps time frozen.
        if (!GameplayBombsShop.Instance.IsShown)
            Time.timeScale = 1.0f;
    }

    public void Toggle()
    {
        if (IsShown)
            Hide();
        else
            Show();
    }
}
