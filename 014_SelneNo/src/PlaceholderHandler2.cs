/// <summary>
/// An empty class with only a public parameterless constructor.
/// </summary>
internal sealed class PlaceholderHandler2
{
    public PlaceholderHandler2()
    {
    }
}
