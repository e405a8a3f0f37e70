/// <summary>
/// An empty sealed class with no members beyond its implicit constructor.
/// </summary>
internal sealed class PlaceholderHandler
{
}
