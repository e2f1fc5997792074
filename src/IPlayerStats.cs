/// <summary>
/// Marks the component that holds the player's stats; nothing is read through it.
/// </summary>
public interface IPlayerStats
{
}
