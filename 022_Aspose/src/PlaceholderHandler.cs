/// <summary>
/// Adds no members to IdTableBase; it declares only an empty constructor.
/// </summary>
internal sealed class PlaceholderHandler : IdTableBase
{
    public PlaceholderHandler()
    {
    }
}
