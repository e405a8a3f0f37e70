/// <summary>
/// Sealed class with no members, so it carries no state or behavior.
/// </summary>
internal sealed class DefaultHandler
{
}
