/// <summary>
/// Declares an empty sealed class with no members or behaviour.
/// </summary>
internal sealed class EmptyMarker5
{
}
