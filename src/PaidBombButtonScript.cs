/*
 * Drives the paid bomb button. Each frame it shows the bombs held and sets the sprite color and
 * spinners from that count. The count comes from the network model in normal levels and from
 * PlayerControl's tutorial count when Level is -1. The N key and a player movement raycast hit
 * both call Activate. Activate applies the tutorial lock, advances the tutorial when it is waiting
 * for a bomb, then asks PlayerControl to use the paid bomb.
 */
using UnityEngine;

public class PaidBombButtonScript : PlayerMovementControllerRaycastable {

	public GameplayTutorialDialogs TutorialDialogs;

    private PlayerControl _player;
    public tk2dTextMesh PaidBombTk2DTextMesh;
    public tk2dSprite PaidBombSprite;
    public GameObject TutorialArrow;
    public GameObject Innerspinny;
    public GameObject Outerspinny;
    // Use this for initialization
    void Awake() {
        _player = FindObjectOfType<PlayerControl>();
        TutorialArrow.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
      
        if (Input.GetKeyDown(KeyCode.N))
        {
            Activate();
        }
        // Seconds left on the paid bomb cooldown, which go negative once the cooldown has passed.
        var timeLeft = _player.PaidBombCooldown - (Time.time - _player.PaidBombLastUse);
        PaidBombSprite.color = timeLeft <= 0 && _player.PaidBombAllowUse ? Color.white : Color.grey;
        if (PlayerInfoBuffer.Level != -1)
        {
            // The "##0" format prints the count as a whole number, so 3 shows as 3 and 0 as 0.
            PaidBombTk2DTextMesh.text = UserController.NetworkModel.Bombs.ToString("##0");
            if (UserController.NetworkModel.Bombs > 0)
            {
                PaidBombSprite.color = Color.white;
                Innerspinny.SetActive(true);
                Outerspinny.SetActive(true);
            }
            else
            {
                PaidBombSprite.color = Color.grey;
                Innerspinny.SetActive(false);
                Outerspinny.SetActive(false);
            }
        }
        else
        {
            PaidBombTk2DTextMesh.text = _player.TutorialPaidBomb.ToString("##0");
            if (_player.TutorialPaidBomb > 0)
            {
                PaidBombSprite.color = Color.white;
                Innerspinny.SetActive(true);
                Outerspinny.SetActive(true);
            }
            else
            {
                PaidBombSprite.color = Color.grey;
                Innerspinny.SetActive(false);
                Outerspinny.SetActive(false);
            }

        }
        // Text and color are set again here from the same counts. Because these come last in
        // Update, they are the values the frame shows, so the sprite is white only while at least
        // one bomb is held.
        PaidBombTk2DTextMesh.text = PlayerInfoBuffer.Level != -1
                ? UserController.NetworkModel.Bombs.ToString("##0")
                : _player.TutorialPaidBomb.ToString("##0");
        PaidBombSprite.color = PlayerInfoBuffer.Level != -1
                ? (UserController.NetworkModel.Bombs > 0 ? Color.white : Color.grey)
                : (_player.TutorialPaidBomb > 0 ? Color.white : Color.grey);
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
        if (PlayerInfoBuffer.Level == -1 && TutorialDialogs.Lock != GameplayTutorialDialogs.LockState.None &&
            TutorialDialogs.Lock != GameplayTutorialDialogs.LockState.Bomb)
            return;
        //these are the actions to be executed when tutorial-locking button is pressed
        if (PlayerInfoBuffer.Level == -1 && TutorialDialogs.Lock == GameplayTutorialDialogs.LockState.Bomb)
        {
            var bomb = FindObjectOfType<PaidBombButtonScript>();
            // Only the z of the button changes; x and y stay where they are.
            bomb.transform.position = new Vector3(bomb.transform.position.x, bomb.transform.position.y, -10);
            bomb.TutorialArrow.SetActive(false);
            TutorialDialogs.PressToContinue.SetActive(true);
            TutorialDialogs.MoveNext();
        }
        _player.ActivatePaidBomb();
    }

    
}
