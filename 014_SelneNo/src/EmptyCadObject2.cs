/// <summary>
/// Empty sealed class marked with LabelAttribute, with no members.
/// </summary>
[LabelAttribute]
sealed class EmptyCadObject2
{
}
