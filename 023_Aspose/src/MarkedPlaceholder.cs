/// <summary>
/// An empty internal class with no members that carries only the Marker attribute.
/// </summary>
[Marker]
internal sealed class MarkedPlaceholder {
}
