/// <summary>
/// Bindable state for one shop weapon, in the pattern of HullViewModel. Compared by reference.
/// </summary>
public class WeaponViewModel : ViewModel, IItem
{
    /// <summary>
    /// Each property below reads and writes one of these public P&lt;T&gt; fields, which views bind
    /// to. Every assignment raises ValueChanged, equal values included, and an unset field holds
    /// its type's default.
    /// </summary>
    public readonly P<int> _ItemId = new P<int>();
    public readonly P<string> _Name = new P<string>();
    public readonly P<string> _Sprite = new P<string>();
    /// <summary>
    /// Front or Rear as read from Weapons.json; NA, being 0, until assigned.
    /// </summary>
    public readonly P<WeaponType> _Type = new P<WeaponType>();
    public readonly P<int> _CreditCost = new P<int>();
    public readonly P<int> _StarMatterCost = new P<int>();
    public readonly P<int> _LevelRequirement = new P<int>();
    public readonly P<BulletDamage> _Damage = new P<BulletDamage>();
    public readonly P<float> _Firerate = new P<float>();

    /// <summary>
    /// Required by IItem. WeaponShopItemView selects the weapon whose ItemId matches its own
    /// inspector value, and InitGame sets this before FillViewModel runs.
    /// </summary>
    public int ItemId
    {
        get { return _ItemId.Value; }
        set { _ItemId.Value = value; }
    }

    public string Name
    {
        get { return _Name.Value; }
        set { _Name.Value = value; }
    }

    /// <summary>
    /// Also the name of the weapon's prefab under Resources/Prefabs/Weapons.
    /// </summary>
    public string Sprite
    {
        get { return _Sprite.Value; }
        set { _Sprite.Value = value; }
    }

    public WeaponType Type
    {
        get { return _Type.Value; }
        set { _Type.Value = value; }
    }

    public int CreditCost
    {
        get { return _CreditCost.Value; }
        set { _CreditCost.Value = value; }
    }

    public int StarMatterCost
    {
        get { return _StarMatterCost.Value; }
        set { _StarMatterCost.Value = value; }
    }

    public int LevelRequirement
    {
        get { return _LevelRequirement.Value; }
        set { _LevelRequirement.Value = value; }
    }

    /// <summary>
    /// Holds a whole BulletDamage, so replacing it notifies bound views once for all four damage
    /// parts.
    /// </summary>
    public BulletDamage Damage
    {
        get { return _Damage.Value; }
        set { _Damage.Value = value; }
    }

    public float Firerate
    {
        get { return _Firerate.Value; }
        set { _Firerate.Value = value; }
    }
}
