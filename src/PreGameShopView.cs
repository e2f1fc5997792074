/*
 * Shows or hides the pre-game shop by its local y: Hidden moves it to y 50 and any other state to
 * y 0, keeping x and z. Its back button sets Hidden.
 */
using Assets.Scripts.Base;
using UnityEngine;

public class PreGameShopView : View<MainMenuViewModel>
{
    public tk2dUIItem BackButton;

    protected override void InitializeViewModel(MainMenuViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        BackButton.OnClick += () => Model.PreGameShopWindow = PreGameShopWindowState.Hidden;
    }

    public override void Bind()
    {
        ViewBindings.BindProperty(this, () => Model._PreGameShopWindowProperty,
             state => transform.localPosition = state == PreGameShopWindowState.Hidden ? new Vector3(transform.localPosition.x, 50, transform.localPosition.z) : new Vector3(transform.localPosition.x, 0, transform.localPosition.z));
    }
}
