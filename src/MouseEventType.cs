/// <summary>
/// The Unity mouse message a view binding answers.
/// </summary>
public enum MouseEventType
{
    OnMouseUpAsButton
}
