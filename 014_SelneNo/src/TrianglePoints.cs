using System.Drawing;

/// <summary> 
/// Structure of three points 
/// </summary> 
internal struct TrianglePoints
{
    /// <summary> 
    /// First point 
    /// </summary> 
    private PointF firstPoint;

    /// <summary> 
    /// Second point 
    /// </summary> 
    private PointF secondPoint;

    /// <summary> 
    /// Third point 
    /// </summary> 
    private PointF thirdPoint;

    /// <summary>
    /// Gets the first point.
    /// </summary>
    /// <returns>The first point.</returns>
    public PointF GetFirstPoint()
    {
        // Every unset point reads as (0,0).
        return firstPoint;
    }

    /// <summary>
    /// Sets the first point.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFirstPoint(PointF value)
    {
        // This is a struct, so setters change only the copy they are called on. A value returned
        // by a method or property keeps the old point.
        firstPoint = value;
    }

    /// <summary>
    /// Gets the second point.
    /// </summary>
    /// <returns>The second point.</returns>
    public PointF GetSecondPoint()
    {
        return secondPoint;
    }

    /// <summary>
    /// Sets the second point.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecondPoint(PointF value)
    {
        secondPoint = value;
    }

    /// <summary>
    /// Gets the third point.
    /// </summary>
    /// <returns>The third point.</returns>
    public PointF GetThirdPoint()
    {
        return thirdPoint;
    }

    /// <summary>
    /// Sets the third point.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetThirdPoint(PointF value)
    {
        thirdPoint = value;
    }
}
