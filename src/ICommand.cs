/// <summary>
/// A parameterless action that a view binding or a controller can run.
/// </summary>
public interface ICommand
{
    void Execute();
}
