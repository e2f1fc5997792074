/*
 * Sets up the hull shop button once, gated on UserController.NetworkModel.ProgressLocation.
 * Progress above 0 gives a full-white sprite and an enabled button; 0 or below gives a half-grey
 * sprite and a disabled button. A click changes screen, advances the menu tutorial when it is
 * locked on the hull shop, then runs ShowHullShop.
 */
using UnityEngine;

public class HullShopButtonView : View<MainMenuViewModel>
{
    protected override void InitializeViewModel(MainMenuViewModel viewModel)
    {
        var sprite = GetComponent<tk2dSprite>();
        var button = GetComponent<tk2dUIItem>();

        if (sprite != null)
        {
            sprite.color = UserController.NetworkModel.ProgressLocation > 0 ? new Color(1, 1, 1) : new Color(0.5f, 0.5f, 0.5f);
        }
        if (button != null)
        {
            button.OnClick += () =>
            {
                gameObject.GetComponent<ChangeScreenButton>().ScreenChange();
                MenuTutorial tutorial = FindObjectOfType<MenuTutorial>();
                // Tutorial step: the Hullshop highlight is reset to z 0 before Next() and its
                // Tutorial flag is cleared.
                if (tutorial.Active &&
                    tutorial.Lock == MenuTutorial.MenuTutorialLock.Hullshop)
                {
                    tutorial.Hullshop.localPosition =
                        new Vector3(tutorial.Hullshop.localPosition.x,
                                    tutorial.Hullshop.localPosition.y, 0);
                    tutorial.Next();
                    tutorial.HullshopAnimator.SetBool("Tutorial", false);
                }
                ExecuteCommand(Model.ShowHullShop);
                                       };
            button.enabled = UserController.NetworkModel.ProgressLocation > 0;
        }
    }

    public override void Bind()
    {

    }
}
