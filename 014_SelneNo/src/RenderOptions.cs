/// <summary>
/// Defines <see cref="RenderOptions" />
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class RenderOptions
{
    /// <summary>
    /// Defines the horizontal resolution
    /// </summary>
    [Serialized]
    private int horizontalResolution;
    /// <summary>
    /// Defines the vertical resolution
    /// </summary>
    [Serialized]
    private int verticalResolution;
    /// <summary>
    /// Defines the left edge
    /// </summary>
    [Serialized]
    private int left;
    /// <summary>
    /// Defines the top edge
    /// </summary>
    [Serialized]
    private int top;
    /// <summary>
    /// Defines the right edge
    /// </summary>
    [Serialized]
    private int right;
    /// <summary>
    /// Defines the bottom edge
    /// </summary>
    [Serialized]
    private int bottom;
    /// <summary>
    /// Defines the flags
    /// </summary>
    [Serialized]
    private int flags;
    /// <summary>
    /// Defines the mode
    /// </summary>
    [Serialized]
    private int mode;
    /// <summary>
    /// Defines the scale
    /// </summary>
    [Serialized]
    private float scale;
    /// <summary>
    /// Initializes a new instance of the <see cref="RenderOptions"/> class.
    /// </summary>
    [DefaultConstructor]
    public RenderOptions()
    {
    }
    /// <summary>
    /// Gets the horizontal resolution
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetHorizontalResolution()
    {
        return horizontalResolution;
    }
    /// <summary>
    /// Sets the horizontal resolution
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetHorizontalResolution(int value)
    {
        horizontalResolution = value;
    }
    /// <summary>
    /// Gets the vertical resolution
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetVerticalResolution()
    {
        return verticalResolution;
    }
    /// <summary>
    /// Sets the vertical resolution
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetVerticalResolution(int value)
    {
        verticalResolution = value;
    }
    /// <summary>
    /// Gets the left edge
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetLeft()
    {
        return left;
    }
    /// <summary>
    /// Sets the left edge
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetLeft(int value)
    {
        left = value;
    }
    /// <summary>
    /// Gets the top edge
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetTop()
    {
        return top;
    }
    /// <summary>
    /// Sets the top edge
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetTop(int value)
    {
        top = value;
    }
    /// <summary>
    /// Gets the right edge
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetRight()
    {
        return right;
    }
    /// <summary>
    /// Sets the right edge
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetRight(int value)
    {
        right = value;
    }
    /// <summary>
    /// Gets the bottom edge
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetBottom()
    {
        return bottom;
    }
    /// <summary>
    /// Sets the bottom edge
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetBottom(int value)
    {
        bottom = value;
    }
    /// <summary>
    /// Gets the flags
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetFlags()
    {
        return flags;
    }
    /// <summary>
    /// Sets the flags
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetFlags(int value)
    {
        flags = value;
    }
    /// <summary>
    /// Gets the mode
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public int GetMode()
    {
        return mode;
    }
    /// <summary>
    /// Sets the mode
    /// </summary>
    /// <param name="value">The value<see cref="int"/></param>
    public void SetMode(int value)
    {
        mode = value;
    }
    /// <summary>
    /// Gets the scale
    /// </summary>
    /// <returns>The <see cref="float"/></returns>
    public float GetScale()
    {
        return scale;
    }
    /// <summary>
    /// Sets the scale
    /// </summary>
    /// <param name="value">The value<see cref="float"/></param>
    public void SetScale(float value)
    {
        scale = value;
    }
}
