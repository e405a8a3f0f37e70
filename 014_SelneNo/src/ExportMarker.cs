/// <summary>
/// Marker type with no members, carrying only the Label attribute.
/// </summary>
[Label]
internal sealed class ExportMarker
{
}
