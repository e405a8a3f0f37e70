/// <summary>
/// An empty class whose only content is the Marker attribute.
/// </summary>
[Marker]
internal sealed class EmptyMarker3
{
}
