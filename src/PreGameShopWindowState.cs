/// <summary>
/// Whether the pre-game shop window shows; Hidden, being 0, is the default.
/// </summary>
public enum PreGameShopWindowState
{
    Hidden,
    Shown
}
