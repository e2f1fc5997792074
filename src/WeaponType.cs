/// <summary>
/// Read from Weapons.json as an integer, so the numbers are fixed.
/// </summary>
public enum WeaponType
{
    NA = 0,
    Front = 1,
    Rear = 2
}
