/// <summary>
/// None is 0: the menu model starts with no window open.
/// </summary>
public enum PurchaseConfirmWindow
{
    None = 0,
    HullPurchase,
    WeaponPurchase
}
