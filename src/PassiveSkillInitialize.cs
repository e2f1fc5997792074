/*
 * Builds a table of passive skill effects keyed by name. Each effect wraps a delegate that raises
 * a PlayerInfo stat by 0.05 or lowers a shared static multiplier by 0.05, and GetBuff looks an
 * effect up by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassiveSkillInitialize : MonoBehaviour {

    PlayerInfo playerInfo;
    private Dictionary<string, PassiveSkillEffect> buffList = new Dictionary<string, PassiveSkillEffect>();
    
	void Awake () {
        playerInfo = gameObject.GetComponent<PlayerInfo>();
        buffList.Add("HP1", new PassiveSkillEffect(()=>
            {
                playerInfo.ChangeMaxHealth(0.05f);
            }));
        buffList.Add("Kinetic1", new PassiveSkillEffect(() =>
        {
            playerInfo.AddDamage(DamageType.Kinetic, 0.05f);
        }));
        buffList.Add("KineticDeminish1", new PassiveSkillEffect(() =>
        {
            playerInfo.AddResistDeminish(DamageType.Kinetic, 0.05f);
        }));
        buffList.Add("Speed1", new PassiveSkillEffect(() =>
        {
            playerInfo.AddMovementSpeed(0.05f);
        }));
        buffList.Add("EnemyBulletSpeed1", new PassiveSkillEffect(() =>
        {
            // The multiplier is static, so the cut applies to all enemy bullets and adds up each
            // time the delegate runs; a value of 1.0 drops to 0.9 after two runs.
            BaseEnemyBulletController.VelocityMultipier -= 0.05f;
        }));
        buffList.Add("PlayerFireRate1", new PassiveSkillEffect(() =>
        {
            BaseWeaponControl.FireRateMultiplier -= 0.05f;
        }));
	}

    public PassiveSkillEffect GetBuff(string name)
    {
        // Unknown names return null, as do calls made before Awake has filled the table.
        if (buffList.ContainsKey(name))
            return buffList[name];
        else
            return null;
    }
}
