/// <summary>
/// Whether the please-wait message shows; Hidden, being 0, is the default.
/// </summary>
public enum PleaseWaitMessageState
{
    Hidden,
    Shown
}
