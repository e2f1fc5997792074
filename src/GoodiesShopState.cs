/// <summary>
/// Whether the goodies shop is open; Hidden, being 0, is the default.
/// </summary>
public enum GoodiesShopState
{
    Hidden,
    Shown
}
