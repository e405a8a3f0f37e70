/// <summary>
/// Sealed class with no members, base type or explicit constructor.
/// </summary>
internal sealed class EmptyMarkerType
{
}
