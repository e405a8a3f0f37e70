/// <summary>
/// A palette of the eight primary and secondary colours plus black and white.
/// </summary>
internal sealed class ColorPalette6 : ColorTableBase
{
    private Color5[] colors;
    private readonly int colorCount = 3;

    public ColorPalette6()
    {
        // The fields start out with eight colours, each channel 0 or 255, running from all-255 to
        // all-0.
        InitializeColors();
    }

    private void InitializeColors()
    {
        colors = new Color5[]
        {
            new Color5(255, 255, 255),
            new Color5(0, 255, 255),
            new Color5(255, 0, 255),
            new Color5(0, 0, 255),
            new Color5(255, 255, 0),
            new Color5(0, 255, 0),
            new Color5(255, 0, 0),
            new Color5(0, 0, 0)
        };
    }

    public override Color5[] GetColors()
    {
        return colors;
    }

    /// <summary>
    /// Stores the given array itself rather than a copy.
    /// </summary>
    public override void SetColors(Color5[] value)
    {
        colors = value;
    }

    public override int GetColorCount()
    {
        return colorCount;
    }

    /// <summary>
    /// Builds a new palette holding the default colours, passes it to CopyColorsTo and returns it.
    /// </summary>
    public override object GetData()
    {
        ColorTableBase copy = new ColorPalette6();
        CopyColorsTo(copy);
        return copy;
    }
}
