using UnityEngine;

/// <summary>
/// Non-generic base of every View&lt;T&gt;, so bindings take any view. It answers the key and mouse
/// bindings and drops every binding when the view is destroyed.
/// </summary>
public abstract class ViewBase : MonoBehaviour
{
    private ViewBindingCollection _viewBindings;

    protected ViewBindingCollection ViewBindings
    {
        get
        {
            if (_viewBindings == null)
                _viewBindings = new ViewBindingCollection();
            return _viewBindings;
        }
    }

    public abstract void Bind();

    /// <summary>
    /// Gives the view its model, then runs InitializeViewModel and Bind, once per view.
    /// </summary>
    public abstract void SetModel(ViewModel model);

    protected void ExecuteCommand(ICommand command)
    {
        if (command != null)
            command.Execute();
    }

    protected void ExecuteCommand<TArg>(ICommand<TArg> command, TArg arg)
    {
        if (command != null)
            command.Execute(arg);
    }

    /// <summary>
    /// Instantiates a prefab that carries a view and sets that view up with the given model.
    /// </summary>
    protected ViewBase InstantiateView(GameObject prefab, ViewModel model, Vector3 position)
    {
        var view = ((GameObject)Instantiate(prefab, position, Quaternion.identity)).GetComponent<ViewBase>();
        view.SetModel(model);
        return view;
    }

    protected void Update()
    {
        if (_viewBindings != null)
            _viewBindings.CheckKeys();
    }

    protected void OnMouseUpAsButton()
    {
        if (_viewBindings != null)
            _viewBindings.RaiseMouseEvent(MouseEventType.OnMouseUpAsButton);
    }

    protected void OnDestroy()
    {
        if (_viewBindings != null)
            _viewBindings.Clear();
    }
}
