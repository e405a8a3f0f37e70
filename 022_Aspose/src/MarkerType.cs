/// <summary>
/// An empty sealed class that carries only the LabelAttribute3 attribute.
/// </summary>
[LabelAttribute3]
internal sealed class MarkerType
{
}
