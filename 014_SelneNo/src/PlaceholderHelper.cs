/// <summary>
/// Sealed class with no members; an instance carries only what object provides.
/// </summary>
internal sealed class PlaceholderHelper
{
}
