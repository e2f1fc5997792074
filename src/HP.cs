/*
 * Refreshes the HUD every frame: level progress, player health, boss health and the score and coin
 * counters, each bar filled by setting its clip rectangle's right edge to a fraction.
 */
using UnityEngine;

//Healthbar colors
//Green: 0,1,0
//Yellow: 1,1,0
//Red: 1,0,0

public class HP : MonoBehaviour {
	public tk2dClippedSprite ProgressBar;
	public tk2dClippedSprite Healthbar;
	public tk2dClippedSprite DoubleHealthBar;
	public tk2dClippedSprite BossHealthBar;

	public tk2dSprite BossHealthBack;
	public tk2dSprite BossBorderSprite;

	public tk2dTextMesh XP;
	public tk2dTextMesh Coins;
	public EnemyControl BossRef;

	PlayerControl _player;

	float _startTime;

	void Awake () {
		_player = FindObjectOfType<PlayerControl> ();
		_startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Fraction of the level timer elapsed since Awake, e.g. 30 seconds into a 60 second
		// MoveTimer gives 0.5.
		ProgressBar.clipTopRight = new Vector2 ((Time.time - _startTime) / PlayerInfoBuffer.LevelData.MoveTimer, 1f);
		Healthbar.clipTopRight = new Vector2 (_player.Health / _player.MaxHealth, 1f);
		// Only shows once health exceeds max: 150 of 100 fills it halfway, and below 100 the
		// fraction is negative.
		DoubleHealthBar.clipTopRight = new Vector2 (_player.Health / _player.MaxHealth - 1, 1f);

		if (BossRef != null) {
			BossHealthBar.clipTopRight = new Vector2 (BossRef.Health/BossRef.MaxHealth,1f);
			float healthlevel = BossRef.Health / BossRef.MaxHealth;
			// Red rises and green falls as the boss weakens, reaching yellow (1, 1, 0) at half
			// health.
			BossHealthBar.color = new Color(2*(1-healthlevel),2*healthlevel,0f);
		} else {
			BossHealthBar.clipTopRight = new Vector2 (0f,1f);
		}

		XP.text = _player.Score.ToString();
		Coins.text = _player.Coins.ToString();

	}

	public void ChangeColor(int Condition){
		if (Condition == 0) {
			Healthbar.color = new Color(0,1,0);
		} else if (Condition ==1) {
			Healthbar.color = new Color(1,1,0);
		} else if (Condition == 2) {
			Healthbar.color = new Color(1,0,0);
		}

	}
}
