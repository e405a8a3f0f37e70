/// <summary>
/// Declares an empty sealed class with no members.
/// </summary>
internal sealed class EmptyState5
{
}
