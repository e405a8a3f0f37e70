/// <summary>
/// An empty sealed class with no members or behavior of its own.
/// </summary>
internal sealed class PlaceholderMarker
{
}
