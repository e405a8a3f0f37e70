/// <summary>
/// Marker type.
/// </summary>
[LabelAttribute3]
internal sealed class EmptyMarker2
{
}
