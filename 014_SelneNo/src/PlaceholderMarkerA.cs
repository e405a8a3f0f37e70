/// <summary>
/// Empty class with no members, marked only by LabelAttribute.
/// </summary>
[LabelAttribute]
internal sealed class PlaceholderMarkerA
{
}
