/// <summary>
/// Holds a width and height set once in the constructor, with no members to read them.
/// </summary>
[Configuration(FormatKind.Explicit)]
internal sealed class IndexPair
{
    [Serialized]
    private int width;
    [Serialized]
    private int height;

    public IndexPair(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}
