/// <summary>
/// A player projectile; weapons write their damage into every bullet they fire through it.
/// </summary>
public interface IBasePlayerBulletController
{
    BulletDamage Damage { get; set; }
}
