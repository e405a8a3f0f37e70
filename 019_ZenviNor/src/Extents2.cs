/// <summary>
/// Holds a width and a height as plain integers with getters and setters that store any value
/// without checks.
/// </summary>
internal sealed class Extents2
{
    private int width;
    private int height;

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }
}
