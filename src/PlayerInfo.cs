/*
 * Holds the player ship's stats for a session, seeded in Awake from PlayerInfoBuffer's hull data
 * and then adjusted by buff methods. Health boosts are additive on the base value, speed boosts
 * compound, and per damage type the damage multipliers start at 1 and the resist reductions at 0.
 * CheckBuffs runs at the end of Awake and fires the effect of every passive skill marked true,
 * looked up through PassiveSkillInitialize on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInfo : MonoBehaviour {

	#region Player Info properties
	private float baseMaxHealth;
	private int coins;
	private BulletDamage damageMultipliers;
	private DamageResist enemyResistDeminish;
	private int score;

	public float BaseMaxHealth {
		// Setting the base also resets MaxHealth to it, dropping any earlier boosts.
		private set {
			baseMaxHealth = value;
			this.MaxHealth = baseMaxHealth;
		}
		get {
			return baseMaxHealth;
		}
	}

	public int Coins {
		set {
			// Coins and Score can only rise; a lower value is ignored.
			if (value > coins) {
				coins = value;
			}
		}
		get {
			return coins;
		}
	}

	public string Hull {		//Id of the hull and hull resource
		private set;
		get;
	}

	public float MaxHealth {
		private set;
		get;
	}

	public float MovementSpeed {
		private set;
		get;
	}

	public int Score {
		set {
			if (value > score) {
				score = value;
			}
		}
		get {
			return score;
		}
	}

	public string SpriteCollection {
		private set;
		get;
	}

	public List<WeaponPlace> Weapons{
		private set;
		get;
	} 

	#endregion

	private Dictionary<string, bool> playerPassiveSkills = new Dictionary<string, bool> ();

	void Awake () {

		MovementSpeed = PlayerInfoBuffer.Hull.Speed;
		
		Weapons = new List<WeaponPlace>();

		SpriteCollection = "Ship_" + PlayerInfoBuffer.Hull;

		Hull = "Prefabs/Hull";

		BaseMaxHealth = PlayerInfoBuffer.Hull.MaxHealth;

		damageMultipliers = new BulletDamage () {
			Kinetic = 1,
			Blast = 1,
			Thermal = 1,
			EMP = 1
		};

		enemyResistDeminish = new DamageResist () {
			KineticResist = 0,
			BlastResist = 0,
			EMPResist = 0,
			ThermalResist = 0
		};

		CheckBuffs ();
	}

	public void ChangeMaxHealth(float percent){
		// Adds a share of the base, not of the current max: base 100 with 0.1 applied twice gives
		// 120.
		this.MaxHealth = this.MaxHealth + this.BaseMaxHealth * percent;
	}
	
	public void AddDamage (DamageType type, float percent){
		switch (type){
		case DamageType.Blast:
			damageMultipliers.Blast += percent;
			break;
		case DamageType.EMP:
			damageMultipliers.EMP += percent;
			break;
		case DamageType.Kinetic:
			damageMultipliers.Kinetic += percent;
			break;
		case DamageType.Thermal:
			damageMultipliers.Thermal += percent;
			break;
		}
	}

	public void AddMovementSpeed(float percent){
		// Compounds: 10 with 0.2 applied twice gives 14.4.
		this.MovementSpeed *= (1 + percent);
	}


	public void AddResistDeminish (DamageType type, float percent){
		switch (type){
		case DamageType.Blast:
			// Resists start at 0, so reductions drive them negative.
			enemyResistDeminish.BlastResist -= percent;
			break;
		case DamageType.EMP:
			enemyResistDeminish.EMPResist -= percent;
			break;
		case DamageType.Kinetic:
			enemyResistDeminish.KineticResist -= percent;
			break;
		case DamageType.Thermal:
			enemyResistDeminish.ThermalResist -= percent;
			break;
		}
	}

	private void CheckBuffs(){
		foreach (KeyValuePair<string,bool> buff in playerPassiveSkills) {
			if (buff.Value == true){
				PassiveSkillEffect passbuff = base.gameObject.GetComponent<PassiveSkillInitialize>()
				                                     .GetBuff(buff.Key);
				if (passbuff != null){
					passbuff();
				}
			}
		}
	}
}
