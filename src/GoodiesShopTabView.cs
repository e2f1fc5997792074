/// <summary>
/// A tab of the goodies shop (on the tab's tk2dUIItem): a click makes Tab the current tab.
/// </summary>
public class GoodiesShopTabView : View<MainMenuViewModel>
{
    public GoodiesShopTabsState Tab;

    protected override void InitializeViewModel(MainMenuViewModel viewModel)
    {
        GetComponent<tk2dUIItem>().OnClick += () => Model.GoodiesShopCurrentTab = Tab;
    }

    public override void Bind()
    {
    }
}
