using System.Collections.Generic;

/// <summary>
/// The root of the menu models, built once by InitGame; scene views find their models here.
/// </summary>
public class ScrollerViewModel : ViewModel
{
    public MainMenuViewModel MainMenu { get; set; }
    public PlayerViewModel Player { get; set; }
    public List<HullViewModel> Hulls { get; set; }
    public List<WeaponViewModel> Weapons { get; set; }
}
