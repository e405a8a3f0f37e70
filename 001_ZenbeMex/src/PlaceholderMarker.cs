/// <summary>
/// Sealed class with no members; only the type itself exists.
/// </summary>
internal sealed class PlaceholderMarker
{
}
