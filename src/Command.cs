/*
 * Adapts a parameterless Action to ICommand; each Execute calls it once.
 */
using System;

public class Command : ICommand
{
    private readonly Action _action;

    public Command(Action action)
    {
        _action = action;
    }

    public void Execute()
    {
        _action();
    }
}
