/// <summary>
/// A class with no fields or behavior whose constructor does nothing.
/// </summary>
internal sealed class EmptyState
{
    public EmptyState()
    {
    }
}
