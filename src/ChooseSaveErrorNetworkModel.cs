/// <summary>
/// Extends the success and error result fields with an extra Model string.
/// </summary>
public class ChooseSaveErrorNetworkModel : ErrorNetworkModel {
	public string Model;
}
