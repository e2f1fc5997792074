/// <summary>
/// Holds a success flag and an error message, both unset until assigned.
/// </summary>
public class ErrorNetworkModel
{
	public bool Success;
	public string Error;
}
