/// <summary>
/// Anything a player shot can hurt; TakeDamage returns true when the hit killed it.
/// </summary>
public interface IEnemy
{
    bool TakeDamage(BulletDamage damage);
}
