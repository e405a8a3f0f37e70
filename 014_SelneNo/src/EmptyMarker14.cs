/// <summary>
/// A sealed class with no members; instances carry nothing but their type.
/// </summary>
internal sealed class EmptyMarker14
{
}
