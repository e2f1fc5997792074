/// <summary>
/// Shows the player's bomb count in a text mesh, rewriting it each time the bound value changes.
/// </summary>
public class BombsView : View<PlayerViewModel>
{
    public tk2dTextMesh BombText;

    public override void Bind()
    {
        this.ViewBindings.BindProperty<int>(this, () => Model._BombsProperty,
            delegate (int bombs)
            {
                BombText.text = bombs.ToString();
            });
    }
}
