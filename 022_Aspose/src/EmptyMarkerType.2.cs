/// <summary>
/// Declares an empty sealed type, marked with LabelAttribute3, that has no members.
/// </summary>
[LabelAttribute3]
internal sealed class EmptyMarkerType
{
}
