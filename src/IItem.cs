/// <summary>
/// Something the shops sell, known to the server by its catalogue item id.
/// </summary>
public interface IItem
{
    int ItemId { get; }
}
