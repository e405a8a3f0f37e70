/// <summary>
/// Options holding a width and a height.
/// </summary>
internal sealed class Dimensions3 : OptionsBase
{
    private int _width;
    private int _height;

    /// <summary>
    /// Width and height are stored as given, with no range check, so zero or negative values are
    /// kept; the base is created with ElementKind2.Dimensions.
    /// </summary>
    public Dimensions3(int width, int height) : base(ElementKind2.Dimensions)
    {
        SetWidth(width);
        SetHeight(height);
    }

    public int GetWidth()
    {
        return _width;
    }

    private void SetWidth(int value)
    {
        _width = value;
    }

    public int GetHeight()
    {
        return _height;
    }

    private void SetHeight(int value)
    {
        _height = value;
    }
}
