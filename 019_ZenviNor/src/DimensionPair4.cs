/// <summary>
/// Stores a width and a height as plain integers without validation, so zero or negative values are
/// kept as given.
/// </summary>
internal sealed class DimensionPair4 : ContextBase
{
    private int width;

    private int height;

    public int Width()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int Height()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }
}
