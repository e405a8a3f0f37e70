/// <summary>
/// Declares an empty sealed class that has no members or behavior of its own.
/// </summary>
internal sealed class DefaultHandler3
{
}
