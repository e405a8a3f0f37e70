/// <summary>
/// Raster dimensions of a three-channel pixel format.
/// </summary>
internal sealed class RasterInfo : PixelFormat3
{
    // Width
    private int width;

    // Height
    private int height;

    // Initializes a new instance of the <see cref="RasterInfo"/> class.
    public RasterInfo()
    {
    }

    /// <summary>
    /// Gets the number of channels.
    /// </summary>
    /// <returns>Channel count.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override byte ChannelCount()
    {
        // Fixed at 3, regardless of the width and height stored on this instance.
        return 3;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>Width.</returns>
    public int Width()
    {
        // Returns the last value set, or 0 on a new instance.
        return this.width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    /// <param name="value">Width.</param>
    public void Width(int value)
    {
        // Accepts any int, including zero or negative values, without validation.
        this.width = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>Height.</returns>
    public int Height()
    {
        // Returns the last value set, or 0 on a new instance.
        return this.height;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    /// <param name="value">Height.</param>
    public void Height(int value)
    {
        // Accepts any int unchecked; nothing here ties the width and height to each other or to
        // the channel count.
        this.height = value;
    }
}
