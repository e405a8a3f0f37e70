/// <summary>
/// Declares an empty sealed class that has no fields, members or state.
/// </summary>
internal sealed class EmptyMarker2
{
}
