/// <summary>
/// Width and height
/// </summary>
internal sealed class Dimensions4 : ByteBufferBase
{
    /// <summary>
    /// Both values are stored as given, so the setters accept any int, including zero or negative
    /// values.
    /// </summary>
    private int width;
    private int height;

    public int GetWidth()
    {
        return this.width;
    }
    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }
    public void SetHeight(int value)
    {
        this.height = value;
    }
}
