/// <summary>
/// Empty sealed class whose only feature is the Marker attribute.
/// </summary>
[Marker]
internal sealed class TaggedMarker
{
}
