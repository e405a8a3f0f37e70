/// <summary>
/// An empty sealed type with no members, fields or methods.
/// </summary>
internal sealed class LayerSectionMarker
{
}
