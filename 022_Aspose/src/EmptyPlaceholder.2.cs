/// <summary>
/// An empty sealed class with no members beyond its parameterless constructor.
/// </summary>
internal sealed class EmptyPlaceholder
{
    public EmptyPlaceholder()
    {
    }
}
