/// <summary>
/// Marks an enemy bullet; nothing is read through it.
/// </summary>
public interface IBaseEnemyBulletController
{
}
