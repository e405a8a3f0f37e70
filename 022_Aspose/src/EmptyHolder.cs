/// <summary>
/// Sealed class that has no members beyond a parameterless constructor.
/// </summary>
internal sealed class EmptyHolder
{
    public EmptyHolder()
        : base()
    {
    }
}
