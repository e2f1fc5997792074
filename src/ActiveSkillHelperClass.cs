/*
 * Toggles two global skill bonuses by halving, and later doubling back, static multipliers on
 * BaseWeaponControl and BaseEnemyBulletController; a private flag per bonus blocks stacking, and
 * each method returns false when the call changed nothing.
 */
using UnityEngine;

public class ActiveSkillHelperClass {

	/// <summary>
	/// Shared by every caller; true while the fire-rate multiplier is halved.
	/// </summary>
	static bool playerFireRateBonus = false;
	static bool enemyBulletSlowMoBonus = false;

	public static bool ActivateFireRateBonus () {
		if (playerFireRateBonus == false) {
			BaseWeaponControl.FireRateMultiplier /= 2;
			playerFireRateBonus = true;
			return true;
		}
		else
			return false;
	}

	public static bool ActivateSlowMoBonus () {
		if (enemyBulletSlowMoBonus == false) {
			BaseEnemyBulletController.VelocityMultipier /= 2;
			enemyBulletSlowMoBonus = true;
			return true;
		}
		else
			return false;
	}
	
	public static bool DisableFireRateBonus () {
		if (playerFireRateBonus == true) {
			BaseWeaponControl.FireRateMultiplier *= 2;
			playerFireRateBonus = false;
			return true;
		}
		else
			return false;
	}
	
	public static bool DisableSlowMoBonus () {
		if (enemyBulletSlowMoBonus == true) {
			BaseEnemyBulletController.VelocityMultipier *= 2;
			enemyBulletSlowMoBonus = false;
			return true;
		}
		else
			return false;
	}


}
