/*
 * Adapts an Action<T> to ICommand<T>, passing each Execute argument straight through to it.
 */
using System;

public class CommandWith<T> : ICommand<T>
{
    private readonly Action<T> _action;

    public CommandWith(Action<T> action)
    {
        _action = action;
    }

    public void Execute(T argument)
    {
        _action(argument);
    }
}
