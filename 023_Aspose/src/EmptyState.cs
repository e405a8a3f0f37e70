/// <summary>
/// Declares a class with no members, fields or behaviour of its own.
/// </summary>
internal sealed class EmptyState
{
}
