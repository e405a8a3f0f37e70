/// <summary>
/// Empty internal sealed class with no members; its only content is the Label attribute applied to
/// it.
/// </summary>
[LabelAttribute]
internal sealed class FontMarker
{
}
