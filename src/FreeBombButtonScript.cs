/*
 * Drives the on-screen free bomb button. Each frame it reads the cooldown left on PlayerControl,
 * tints and clips the sprite by that time, and turns the spinners on when the bomb is ready. A B
 * key press and a player movement raycast hit both run Activate. In the tutorial (Level -1),
 * Activate obeys the tutorial lock and advances the dialog before firing the bomb.
 */
using UnityEngine;

public class FreeBombButtonScript : PlayerMovementControllerRaycastable {
	
    public GameplayTutorialDialogs TutorialDialogs;
    
    private GameplayTutorialDialogs _tutorial;
    private PlayerControl _player;

    public tk2dTextMesh FreeBombTk2DTextMesh; // textmesh showing remaining cooldown time
    public GameObject TutorialArrow;
    public GameObject InnerSpinny;
    public GameObject OuterSpinny;
	public tk2dClippedSprite Self;

    private void Awake()
    {
        TutorialArrow.SetActive(false);
        _player = FindObjectOfType<PlayerControl>();
        _tutorial = FindObjectOfType<GameplayTutorialDialogs>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.B)) // B is the keyboard shortcut for the free bomb
        {
            Activate();
        }
        // Seconds left are the cooldown minus the time since last use, and go negative once the
        // bomb is ready.
        var timeLeft = _player.FreeBombCd - (Time.time - _player.FreeBombLastUse);
        // The text is formatted with no decimals, so 2.6 shows as 3; once ready it shows +.
        FreeBombTk2DTextMesh.text = timeLeft > 0 ? timeLeft.ToString("0") : "+";
		InnerSpinny.GetComponent<MeshRenderer> ().enabled = (timeLeft < 0.01f);
		OuterSpinny.GetComponent<MeshRenderer> ().enabled = (timeLeft < 0.01f);

		if (timeLeft < 0.01f)
			gameObject.GetComponent<tk2dClippedSprite>().color = new Color (1f, 1f, 1f);
		else
			gameObject.GetComponent<tk2dClippedSprite>().color = new Color (0.5f, 0.2f, 0.2f);

		// The clip width shrinks with the share of cooldown left: ready gives 0.875 and just used
		// gives 0.1. With a 30 s cooldown and 15 s left, the width is 0.875 - 0.5*0.775 = 0.4875.
		Self.clipTopRight = new Vector2((0.875f - (Mathf.Max(0f, _player.FreeBombCd - (Time.time - _player.FreeBombLastUse)) / _player.FreeBombCd) * 0.775f), 1.0f);

    }

    public void ShowTutorialArrow()
    {
        TutorialArrow.SetActive(true);
    }

    public override void OnPlayerMovementControllerRaycastHit()
    {
        Activate();
    }

    void Activate()
    {
        //this if-statement checks whether tutorial is locking button presses, only executed if default tutorial is running
        if (PlayerInfoBuffer.Level == -1 &&
                    TutorialDialogs.Lock != GameplayTutorialDialogs.LockState.None && TutorialDialogs.Lock != GameplayTutorialDialogs.LockState.Ability)
            return;
        //these are the actions to be executed when tutorial-locking button is pressed
        if (PlayerInfoBuffer.Level == -1 && TutorialDialogs.Lock == GameplayTutorialDialogs.LockState.Ability)
        {
            var bomb = FindObjectOfType<FreeBombButtonScript>();
            bomb.transform.position = new Vector3(bomb.transform.position.x, bomb.transform.position.y, -10);
            bomb.TutorialArrow.SetActive(false);
            TutorialDialogs.PressToContinue.SetActive(true);
            TutorialDialogs.MoveNext();
        }
        _player.ActivateFreeBomb();
    }
}
