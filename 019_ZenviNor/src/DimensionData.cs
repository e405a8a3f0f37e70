/// <summary>
/// Carries level, label, width, depth and scale values and a style for a dimension, all through
/// plain getters and setters. The integers start at 0 and the label starts as null.
/// </summary>
internal sealed class DimensionData
{
    private int level;
    private string label;
    private int width;
    private int depth;
    private int scale;
    /// <summary>
    /// Created once with the object and has no setter, so callers change the style through the
    /// instance GetStyle returns.
    /// </summary>
    private CodePageSettings style = new CodePageSettings();

    public DimensionData()
    {
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetScale()
    {
        return scale;
    }

    public void SetScale(int value)
    {
        scale = value;
    }

    public CodePageSettings GetStyle()
    {
        return style;
    }
}
