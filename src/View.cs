/// <summary>
/// A view of one model type. A view placed in a scene takes its model in Start from the root
/// ScrollerViewModel that InitGame holds (the scroller itself, its MainMenu or its Player); with
/// none (as in gameplay) it binds nothing. Views made by InstantiateView get theirs at once.
/// </summary>
public abstract class View<T> : ViewBase where T : ViewModel
{
    private bool _initialized;

    public T Model { get; private set; }

    protected virtual void InitializeViewModel(T viewModel)
    {
    }

    protected void Start()
    {
        if (Model == null && InitGame.Instance != null && InitGame.Instance.Scroller != null)
        {
            ScrollerViewModel scroller = InitGame.Instance.Scroller;
            Model = scroller as T ?? scroller.MainMenu as T ?? scroller.Player as T;
        }
        if (Model != null)
            SetModel(Model);
    }

    public override void SetModel(ViewModel model)
    {
        if (_initialized)
            return;
        _initialized = true;
        Model = (T)model;
        InitializeViewModel(Model);
        Bind();
    }
}
