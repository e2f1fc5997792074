/*
 * Holds the damage a player bullet carries as four per-type amounts in BulletDamage, which can be
 * scaled type by type or all at once by multiplication.
 */
using System;
using UnityEngine;

public class BasePlayerBulletController : MonoBehaviour, IBasePlayerBulletController
{
    [SerializeField]
    protected BulletDamage _damage;

    public BulletDamage Damage
    {
        get
        {
            return _damage;
        }
        

        set
        {
            _damage = value;
        }
    }
}

[Serializable]
public struct BulletDamage
{
    [SerializeField]
    public float Kinetic;

    [SerializeField]
    public float Blast;

    [SerializeField]
    public float EMP;

    [SerializeField]
    public float Thermal;

    /// <summary>
    /// Multiplies each damage type only by its own match. For example, Kinetic 10 times Kinetic 1.5
    /// gives 15, and the types never mix.
    /// </summary>
    public static BulletDamage operator * (BulletDamage x, BulletDamage y)
    {
        return new BulletDamage {Kinetic = x.Kinetic*y.Kinetic, Blast = x.Blast*y.Blast, Thermal = x.Thermal*y.Thermal, EMP = x.EMP * y.EMP};
    }

    /// <summary>
    /// Scales all four types by one factor, so an f of 0.5 halves each.
    /// </summary>
    public static BulletDamage operator * (BulletDamage x, float f)
    {
        return new BulletDamage { Kinetic = x.Kinetic * f, Blast = x.Blast * f, EMP = x.EMP * f, Thermal = x.Thermal * f };
    }
    
}
