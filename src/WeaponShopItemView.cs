using System.Linq;

/// <summary>
/// One weapon of the weapon shop's list, given by its catalogue ItemId; a click selects it.
/// </summary>
public class WeaponShopItemView : View<MainMenuViewModel>
{
    public int ItemId;

    public override void Bind()
    {
        ViewBindings.BindMouseEvent(this, () =>
        {
            Model.WeaponSelectedAtShop = Model.Scroller.Weapons.FirstOrDefault(w => w.ItemId == ItemId);
            return null;
        }, MouseEventType.OnMouseUpAsButton);
    }
}
