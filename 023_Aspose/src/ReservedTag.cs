/// <summary>
/// Empty sealed class with no members, carrying only the Marker attribute.
/// </summary>
[Marker]
internal sealed class ReservedTag
{
}
