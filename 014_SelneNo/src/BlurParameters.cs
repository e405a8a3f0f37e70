/// <summary>
/// Plain holder for blur settings. The setters store values unchecked, so no range is enforced on
/// radius, sizes, depth or quality.
/// </summary>
[TagAttribute]
internal sealed class BlurParameters
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BlurParameters"/> class.
    /// </summary>
    public BlurParameters(double radius, int width, int height, int depth, int quality)
    {
        // Each value goes through its setter, so any check later added to a setter also applies at
        // construction.
        SetRadius(radius);
        SetWidth(width);
        SetHeight(height);
        SetDepth(depth);
        SetQuality(quality);
    }

    /// <summary>
    /// Gets the radius.
    /// </summary>
    public double GetRadius()
    {
        return radiusValue;
    }

    /// <summary>
    /// Sets the radius.
    /// </summary>
    public void SetRadius(double value)
    {
        radiusValue = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    public int GetWidth()
    {
        return widthValue;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    public void SetWidth(int value)
    {
        widthValue = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    public int GetHeight()
    {
        return heightValue;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    public void SetHeight(int value)
    {
        heightValue = value;
    }

    /// <summary>
    /// Gets the depth.
    /// </summary>
    public int GetDepth()
    {
        return depthValue;
    }

    /// <summary>
    /// Sets the depth.
    /// </summary>
    public void SetDepth(int value)
    {
        depthValue = value;
    }

    /// <summary>
    /// Gets the quality.
    /// </summary>
    public int GetQuality()
    {
        return qualityValue;
    }

    /// <summary>
    /// Sets the quality.
    /// </summary>
    public void SetQuality(int value)
    {
        qualityValue = value;
    }

    private double radiusValue;
    private int widthValue;
    private int heightValue;
    private int depthValue;
    private int qualityValue;
}
