/// <summary>
/// Stateless class with only a parameterless constructor and no members.
/// </summary>
internal sealed class EmptyState
{
    public EmptyState()
    {
    }
}
