internal sealed class ImageSizeOptions : FilterPrimitive
{
    private float width;
    private float height;
    private int count;
    private bool enabled;
    /// <summary>
    /// Defaults: this format, mode 1, zero width, height and count, and disabled.
    /// </summary>
    private ColorInterpolation format = ColorInterpolation.GS_1_1_NORMAL;
    private int mode = 1;

    public ImageSizeOptions()
    {
    }

    public ColorInterpolation GetFormat()
    {
        return format;
    }

    public void SetFormat(ColorInterpolation value)
    {
        format = value;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float value)
    {
        width = value;
    }

    public float GetHeight()
    {
        return height;
    }

    public void SetHeight(float value)
    {
        height = value;
    }

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}
