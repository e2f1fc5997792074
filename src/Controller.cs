using UnityEngine;

/// <summary>
/// Base of the controllers that build view models and wire their commands.
/// </summary>
public class Controller
{
    protected void ExecuteCommand(ICommand command)
    {
        if (command != null)
            command.Execute();
    }

    protected static T FindObjectOfType<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}
