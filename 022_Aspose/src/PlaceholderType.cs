/// <summary>
/// An empty sealed class that declares no members.
/// </summary>
internal sealed class PlaceholderType
{
}
