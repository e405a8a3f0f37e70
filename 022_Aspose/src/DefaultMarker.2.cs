/// <summary>
/// Declares an empty sealed type that has no members or state.
/// </summary>
internal sealed class DefaultMarker
{
}
