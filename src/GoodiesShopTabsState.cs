/// <summary>
/// The goodies shop tabs; GoodiesShopTabView sets the current one on click.
/// </summary>
public enum GoodiesShopTabsState
{
    Lives,
    Coins,
    Premium
}
