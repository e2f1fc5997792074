/// <summary>
/// The player ship's damage intake, found on its collider by enemy bullets, beams and rams.
/// </summary>
public interface IPlayerShip
{
    bool TakeDamage(float damage);

    void TakeCollisionDamage(float damage);
}
