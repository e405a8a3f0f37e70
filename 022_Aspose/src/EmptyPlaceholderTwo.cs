/// <summary>
/// A sealed class that holds nothing but an empty parameterless constructor.
/// </summary>
internal sealed class EmptyPlaceholderTwo
{
    public EmptyPlaceholderTwo()
    {
    }
}
