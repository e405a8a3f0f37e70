/// <summary>
/// Holds a width and a height that can be set and read back with no checks, and reports kind code 3
/// through GetKind.
/// </summary>
internal sealed class ImageDimensions : DescriptorBase
{
    private int _width;
    private int _height;

    public ImageDimensions()
    {
    }

    public int GetWidth()
    {
        return _width;
    }

    public void SetWidth(int value)
    {
        _width = value;
    }

    public int GetHeight()
    {
        return _height;
    }

    public void SetHeight(int value)
    {
        _height = value;
    }

    public override byte GetKind()
    {
        return 3;
    }
}
