/// <summary>
/// The goodie a PremiumPurchaseButton buys; set in the inspector.
/// </summary>
public enum PremiumButtonType
{
    Bomb1,
    Bomb2,
    Bomb3,
    Life1,
    Life2,
    Life3,
    Life4,
    Magnet,
    ExtraHealth
}
