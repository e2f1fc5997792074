/// <summary>
/// The main menu's screens; StartScreen, being 0, is the default value.
/// </summary>
public enum MainMenuScreen
{
    StartScreen,
    HullShop,
    WeaponShop,
    MapScreen
}
