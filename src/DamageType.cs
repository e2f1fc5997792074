/// <summary>
/// Selects one of the four parts of BulletDamage and DamageResist.
/// </summary>
public enum DamageType
{
    Kinetic,
    Blast,
    Thermal,
    EMP
}
