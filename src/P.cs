using System;

/// <summary>
/// An observable value. Every assignment raises ValueChanged, an equal value included: the code
/// assigns a property to itself to refresh the views bound to it.
/// </summary>
public class P<T>
{
    private T _value;

    public event Action<T> ValueChanged;

    public P()
    {
    }

    public P(T value)
    {
        _value = value;
    }

    public T Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
            if (ValueChanged != null)
                ValueChanged(value);
        }
    }
}
