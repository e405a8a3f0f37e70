/// <summary>
/// Plain holder for values set and read by other code. No setter checks its value or keeps any two
/// fields in step.
/// </summary>
internal sealed class ImageMetrics
{
    /// <summary>
    ///                 Service field.
    /// </summary>
    private int width;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private int height;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private int offsetX;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private int offsetY;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private uint flags;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private ImageMetadata[] entries;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private uint length;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private int stride;

    /// <summary>
    ///                 Service field.
    /// </summary>
    private float weight;

    /// <returns>Service field.</returns>
    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    /// <returns>Service field.</returns>
    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    /// <returns>Service field.</returns>
    public int GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(int value)
    {
        offsetX = value;
    }

    /// <returns>Service field.</returns>
    public int GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(int value)
    {
        offsetY = value;
    }

    /// <returns>Service field.</returns>
    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    /// <returns>Service field.</returns>
    public ImageMetadata[] GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Keeps the caller's array reference, so changes made through either reference are seen by
    /// both.
    /// </summary>
    public void SetEntries(ImageMetadata[] value)
    {
        entries = value;
    }

    /// <returns>Service field.</returns>
    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    /// <returns>Service field.</returns>
    public int GetStride()
    {
        return stride;
    }

    public void SetStride(int value)
    {
        stride = value;
    }

    /// <returns>Service field.</returns>
    public float GetWeight()
    {
        return weight;
    }

    public void SetWeight(float value)
    {
        weight = value;
    }
}
