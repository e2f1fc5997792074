/*
 * Holds a prefab name and a damage value that is already multiplied by the given multipliers at
 * construction; both are read-only from outside.
 */
using System.Xml.Serialization;

public class WeaponPlace
{
	public WeaponPlace(string prefab, BulletDamage damage, BulletDamage multipliers)
	{
		Prefab = prefab;
		Damage = damage * multipliers;
	}
	
	public string Prefab
	{
	    get;
	    private set;
	}
	
	public BulletDamage Damage
	{
	    get;
	    private set;
	}
}
