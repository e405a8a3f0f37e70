/// <summary>
/// Empty type with no members, carrying only the Marker attribute.
/// </summary>
[Marker]
internal sealed class PlaceholderMarker
{
}
