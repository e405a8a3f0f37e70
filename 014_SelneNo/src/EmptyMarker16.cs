/// <summary>
/// An empty sealed class whose only content is the Label attribute.
/// </summary>
[Label]
internal sealed class EmptyMarker16
{
}
