/// <summary>
/// Represents a point with double coordinates.
/// </summary>
/// <tags>Technical</tags>
internal sealed class DoublePoint : PointBase
{
    /// <summary>
    /// The horizontal value.
    /// </summary>
    private double x;
    /// <summary>
    /// The vertical value.
    /// </summary>
    private double y;

    /// <summary>
    /// Initializes a new instance of the <see cref="DoublePoint"/> class.
    /// </summary>
    public DoublePoint() : base()
    {
    }

    /// <summary>
    /// Get horizontal value.
    /// </summary>
    /// <returns>Horizontal value.</returns>
    public double X()
    {
        return this.x;
    }

    /// <summary>
    /// Set horizontal value.
    /// </summary>
    /// <param name="value">horizontal value.</param>
    public void SetX(double value)
    {
        this.x = value;
    }

    /// <summary>
    /// Get vertical value.
    /// </summary>
    /// <returns>Vertical value.</returns>
    public double Y()
    {
        return this.y;
    }

    /// <summary>
    /// Set vertical value.
    /// </summary>
    /// <param name="value">vertical value.</param>
    public void SetY(double value)
    {
        this.y = value;
    }
}
