/// <summary>
/// Declares an empty sealed class with no members or behavior.
/// </summary>
internal sealed class EmptyMarker
{
}
