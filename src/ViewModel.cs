/// <summary>
/// Base of every view model. Models are compared by reference, so nothing here overrides equality.
/// </summary>
public class ViewModel
{
}
