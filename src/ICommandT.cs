/// <summary>
/// A command taking one argument, such as the hull purchase's Premium flag.
/// </summary>
public interface ICommand<T>
{
    void Execute(T argument);
}
