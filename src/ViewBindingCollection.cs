using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bindings of one view (its ViewBindings member). A handler that returns a command has it
/// executed; null means the handler did the work itself. Clear drops every binding.
/// </summary>
public class ViewBindingCollection
{
    private readonly List<Action> _unbinds = new List<Action>();
    private readonly List<KeyValuePair<MouseEventType, Func<ICommand>>> _mouseEvents = new List<KeyValuePair<MouseEventType, Func<ICommand>>>();
    private readonly List<KeyValuePair<KeyCode, Func<ICommand>>> _keys = new List<KeyValuePair<KeyCode, Func<ICommand>>>();

    /// <summary>
    /// Calls onChanged with the current value at once, then on every assignment of the property.
    /// </summary>
    public void BindProperty<TValue>(ViewBase view, Func<P<TValue>> property, Action<TValue> onChanged)
    {
        P<TValue> p = property();
        p.ValueChanged += onChanged;
        _unbinds.Add(() => p.ValueChanged -= onChanged);
        onChanged(p.Value);
    }

    public void BindMouseEvent(ViewBase view, Func<ICommand> onEvent, MouseEventType type)
    {
        _mouseEvents.Add(new KeyValuePair<MouseEventType, Func<ICommand>>(type, onEvent));
    }

    /// <summary>
    /// Runs onKey on each frame the key goes down, while the view is alive and active.
    /// </summary>
    public void BindKey(ViewBase view, Func<ICommand> onKey, KeyCode key)
    {
        _keys.Add(new KeyValuePair<KeyCode, Func<ICommand>>(key, onKey));
    }

    public void RaiseMouseEvent(MouseEventType type)
    {
        foreach (var binding in _mouseEvents.ToArray())
        {
            if (binding.Key == type)
                Run(binding.Value);
        }
    }

    public void CheckKeys()
    {
        foreach (var binding in _keys.ToArray())
        {
            if (Input.GetKeyDown(binding.Key))
                Run(binding.Value);
        }
    }

    public void Clear()
    {
        foreach (Action unbind in _unbinds)
            unbind();
        _unbinds.Clear();
        _mouseEvents.Clear();
        _keys.Clear();
    }

    private static void Run(Func<ICommand> handler)
    {
        ICommand command = handler();
        if (command != null)
            command.Execute();
    }
}
