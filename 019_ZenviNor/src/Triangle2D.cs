using System;

/// <summary>
/// Represents a triangle whose vertices can be changed by transformation.
/// </summary>
internal sealed class Triangle2D : IGeometry, System.ICloneable
{
    private double x1;
    private double x2;
    private double x3;
    private double y1;
    private double y2;
    private double y3;
    /// <summary>
    /// The style is not passed on by Duplicate or Clone; copies start without one.
    /// </summary>
    private ItemCollection6 style;

    /// <summary>
    /// Initializes a new instance of the <see cref="Triangle2D"/> class with the specified values
    /// </summary>
    /// <param name="v0X">The first vertex X</param>
    /// <param name="v0Y">The first vertex Y</param>
    /// <param name="v1X">The second vertex X</param>
    /// <param name="v1Y">The second vertex Y</param>
    /// <param name="v2X">The third vertex X</param>
    /// <param name="v2Y">The third vertex Y</param>
    public Triangle2D(double v0X, double v0Y, double v1X, double v1Y, double v2X, double v2Y)
    {
        x1 = v0X;
        y1 = v0Y;

        x2 = v1X;
        y2 = v1Y;

        x3 = v2X;
        y3 = v2Y;
    }

    /// <summary>
    /// Gets the 1st point of polygon by X
    /// </summary>
    /// <returns>The value of 1st point of polygon</returns>
    public double GetX1()
    {
        return x1;
    }

    public void SetX1(double value)
    {
        x1 = value;
    }

    /// <summary>
    /// Gets the 1st point of polygon by Y
    /// </summary>
    /// <returns>The value of 1st point of polygon</returns>
    public double GetY1()
    {
        return y1;
    }

    public void SetY1(double value)
    {
        y1 = value;
    }

    /// <summary>
    /// Gets the 2nd point of polygon by X
    /// </summary>
    /// <returns>The value of 2nd point of polygon</returns>
    public double GetX2()
    {
        return x2;
    }

    public void SetX2(double value)
    {
        x2 = value;
    }

    /// <summary>
    /// Gets the 2nd point of polygon by Y
    /// </summary>
    /// <returns>The value of 2nd point of polygon</returns>
    public double GetY2()
    {
        return y2;
    }

    public void SetY2(double value)
    {
        y2 = value;
    }

    /// <summary>
    /// Gets the 3rd point of polygon by X
    /// </summary>
    /// <returns>The value of 3rd point of polygon</returns>
    public double GetX3()
    {
        return x3;
    }

    public void SetX3(double value)
    {
        x3 = value;
    }

    /// <summary>
    /// Gets the 3rd point of polygon by Y
    /// </summary>
    /// <returns>The value of 3rd point of polygon</returns>
    public double GetY3()
    {
        return y3;
    }

    public void SetY3(double value)
    {
        y3 = value;
    }

    /// <summary>
    /// Copies only the coordinates.
    /// </summary>
    public IGeometry Duplicate()
    {
        return new Triangle2D(x1, y1, x2, y2, x3, y3);
    }

    /// <summary>
    /// Moves all three vertices by the same offset.
    /// </summary>
    public void Translate(double x, double y)
    {
        x1 += x;
        y1 += y;

        x2 += x;
        y2 += y;

        x3 += x;
        y3 += y;
    }

    /// <summary>
    /// Makes transformations for this primitive.
    /// </summary>
    /// <param name="m"> Matrix for transformations.</param>
    public void ApplyTransform(AffineMatrix m)
    {
        // Each vertex is transformed on its own and written back in place.
        m.TransformPoint(x1, y1, out x1, out y1);
        m.TransformPoint(x2, y2, out x2, out y2);
        m.TransformPoint(x3, y3, out x3, out y3);
    }

    internal ItemCollection6 GetStyle()
    {
        return this.style;
    }

    internal void SetStyle(ItemCollection6 value)
    {
        this.style = value;
    }
    /// <summary>
    /// Same result as Duplicate: coordinates only.
    /// </summary>
    public object Clone()
    {
        return new Triangle2D(x1, y1, x2, y2, x3, y3);
    }
}
