/// <summary>
/// Has no members.
/// </summary>
[LabelAttribute]
internal sealed class EmptyMarker11
{
}
