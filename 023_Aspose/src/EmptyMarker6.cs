/// <summary>
/// An empty sealed class whose only content is the Marker attribute.
/// </summary>
[Marker]
internal sealed class EmptyMarker6
{
}
