/// <summary>
/// Holds a width and a height as plain integers, with no validation.
/// </summary>
internal sealed class ImageSize2 : ByteValueBase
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
