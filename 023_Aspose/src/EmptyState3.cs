/// <summary>
/// Declares no members and carries no state or behaviour.
/// </summary>
internal sealed class EmptyState3
{
}
