/// <summary>
/// Holds a start point and an end point alongside the rectangle state it inherits. The setters
/// accept any value without checks.
/// </summary>
internal sealed class EdgePoints : RectangleHolder
{
    private ZenviNor.Point startPoint;
    private ZenviNor.Point endPoint;

    /// <summary>
    /// Gets the start point.
    /// </summary>
    public ZenviNor.Point GetStartPoint()
    {
        return this.startPoint;
    }

    /// <summary>
    /// Sets the start point.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStartPoint(ZenviNor.Point value)
    {
        startPoint = value;
    }

    /// <summary>
    /// Gets the end point.
    /// </summary>
    public ZenviNor.Point GetEndPoint()
    {
        return this.endPoint;
    }

    /// <summary>
    /// Sets the end point.
    /// </summary>
    public void SetEndPoint(ZenviNor.Point value)
    {
        endPoint = value;
    }
}
