/// <summary>
/// Sealed class with no members, so instances hold no state and do nothing.
/// </summary>
internal sealed class EmptyMarker5
{
}
