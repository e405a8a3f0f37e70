/// <summary>
/// Declares a sealed class with no members, state or behavior.
/// </summary>
internal sealed class EmptyStateHandler
{
}
