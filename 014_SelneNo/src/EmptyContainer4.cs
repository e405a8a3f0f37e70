/// <summary>
/// Sealed class with no state; it has only a parameterless constructor.
/// </summary>
internal sealed class EmptyContainer4
{
    public EmptyContainer4()
    {
    }
}
