/// <summary>
/// Holds a width and a height as plain mutable integers with no validation; both start at zero.
/// </summary>
internal sealed class Dimensions
{
    private int width;
    private int height;

    public Dimensions()
    {
    }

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
