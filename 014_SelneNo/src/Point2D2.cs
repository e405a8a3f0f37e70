/*
 * Mutable 2D point with an optional ShapeList anchor, moved in place by an offset or by an affine
 * transform.
 */
using System;

internal sealed class Point2D2 : ICloneablePath, ICloneable
{
    private double x;
    private double y;
    private ShapeList anchor;

    internal Point2D2(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX()
    {
        return x;
    }

    internal void SetX(double value)
    {
        x = value;
    }

    public double GetY()
    {
        return y;
    }

    internal void SetY(double value)
    {
        y = value;
    }

    internal ShapeList GetAnchor()
    {
        return anchor;
    }

    internal void SetAnchor(ShapeList value)
    {
        anchor = value;
    }

    /// <summary>
    /// Both clone methods copy only the coordinates, so the copy has no anchor.
    /// </summary>
    public ICloneablePath Clone2()
    {
        return new Point2D2(x, y);
    }

    public void Move(double dx, double dy)
    {
        x += dx;
        y += dy;
    }

    public void Append(AffineTransform transform)
    {
        // The transform writes its output straight back into x and y.
        transform.TransformPoint(x, y, out x, out y);
    }

    public object Clone()
    {
        return new Point2D2(x, y);
    }
}
