/// <summary>
/// Empty internal sealed class with no members or behaviour.
/// </summary>
internal sealed class PlaceholderType5
{
}
