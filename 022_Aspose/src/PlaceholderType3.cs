/// <summary>
/// Sealed class with no members.
/// </summary>
internal sealed class PlaceholderType3
{
}
