/// <summary>
/// Holds no state; its only member is a parameterless constructor.
/// </summary>
internal sealed class EmptyState
{
    public EmptyState()
    {
    }
}
