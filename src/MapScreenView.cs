/*
 * Builds the level map's buttons from LevelNetworkController.Levels and moves the map panel up or
 * down as Model.Screen enters or leaves MapScreen. Each level button gets the shared PlayButton
 * and its level data. Once every button is placed, the scrollable area's content length is
 * measured again.
 */
using UnityEngine;

public class MapScreenView : View<MainMenuViewModel>
{
    public PlayButtonView PlayButton;
    public tk2dUIItem BackButton;
    public GameObject LevelStartButtonPrefab;
    public Transform ParentObject;
    public float Delta;
    public tk2dUIScrollableArea LevelScrollableArea;

    protected override void InitializeViewModel(MainMenuViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
        // Back writes Screen directly, which through Bind raises the panel and closes any purchase
        // window.
        BackButton.OnClick += () => Model.Screen = MainMenuScreen.StartScreen;

        int levelNum = 0;
        // Buttons are created once, in the order of LevelNetworkController.Levels; levelNum is both
        // the stacking index and the level index passed to each button.
        foreach (var item in LevelNetworkController.Levels)
        {
            // The spawn position is overwritten two lines below, once the button has been
            // parented.
            var lsbutton = InstantiateView(LevelStartButtonPrefab, Model, new Vector3(0, 50, 0));
            lsbutton.transform.parent = ParentObject;
            // Each button sits Delta apart on y: with Delta -100 the third level (levelNum 2) lands
            // at y -200.
            lsbutton.transform.localPosition = new Vector3(0, Delta * levelNum, 0);
            LevelStartButtonScript tempButtonScript = lsbutton.GetComponent<LevelStartButtonScript>();
            if (tempButtonScript != null)
            {
                tempButtonScript.PlayButton = PlayButton;
                tempButtonScript.SetLevelInfo(levelNum, item.LevelDesignFile, item.Name, item.Thumbnail, item.Paywall, item.Price);
            }
            levelNum++;
        }
        //reset content length
        LevelScrollableArea.ContentLength = LevelScrollableArea.MeasureContentLength();
        //AM actions
        gameObject.GetComponent<Animator>().SetTrigger("GoUp");
    }

    public override void Bind()
    {
        // IsUp records whether GoUp has already been triggered, so leaving for another screen
        // triggers it once rather than on every Screen change. Entering MapScreen clears the flag
        // and lowers the panel.
        ViewBindings.BindProperty(this, () => Model._Screen, state =>
        {
            if (state == MainMenuScreen.MapScreen)
            {
                gameObject.GetComponent<Animator>().SetBool("IsUp", false);
                gameObject.GetComponent<Animator>().SetTrigger("GoDown");
            }
            else
            {
                if (!gameObject.GetComponent<Animator>().GetBool("IsUp"))
                {
                    gameObject.GetComponent<Animator>().SetBool("IsUp", true);
                    gameObject.GetComponent<Animator>().SetTrigger("GoUp");
                }
                // Any screen other than the map closes the purchase confirmation window.
                Model.PurchaseWindow = PurchaseConfirmWindow.None;
            }
        });
    }
}
