/*
 * Fills the experience bar with the user's experience over the sum of ExpFormula for levels 1 to
 * the current level, e.g. level 2 needs 50 + 200 = 250.
 */
using UnityEngine;

public class XP : MonoBehaviour {

	public tk2dClippedSprite XPBar;

	int _xp = 0;
	int _currentlvl = 0;

	public void Start(){
		float maxexp = 0.0f;
		float currentexp = 0.0f;

		_xp = UserController.NetworkModel.Experience;

		for (int i = 1; i <= UserController.NetworkModel.Level; i++){
			maxexp = ExpFormula(i,maxexp);
		}

		currentexp = _xp/maxexp;
		XPBar.clipTopRight = new Vector2 (currentexp, 1f);
	}

	public static float ExpFormula(int level, float exp){
		exp += level * level * (level<5 ? 50 : level < 15 ? 100 : level <21 ? 1000 : 10000); 
		return exp;
	}
}
