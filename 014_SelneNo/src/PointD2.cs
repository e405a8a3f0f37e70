/*
 * Represents a mutable double-precision point with an optional link to a ShapeList. The point can
 * be moved by a delta, transformed in place by an AffineTransform, and cloned.
 */
using System;

internal sealed class PointD2 : ICloneablePath, ICloneable
{
    private double x;
    private double y;
    private ShapeList link;

    internal PointD2(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX()
    {
        return this.x;
    }

    internal void SetX(double value)
    {
        this.x = value;
    }

    public double GetY()
    {
        return this.y;
    }

    internal void SetY(double value)
    {
        this.y = value;
    }

    internal ShapeList GetLink()
    {
        return this.link;
    }

    internal void SetLink(ShapeList value)
    {
        this.link = value;
    }

    /// <summary>
    /// Both clone methods copy only the coordinates, so the copy's link starts out null.
    /// </summary>
    public ICloneablePath Clone2()
    {
        return new PointD2(this.x, this.y);
    }

    public void Move(double dx, double dy)
    {
        this.x += dx;
        this.y += dy;
    }

    public void Append(AffineTransform transform)
    {
        // The transform writes its result straight back into the x and y fields.
        transform.TransformPoint(this.x, this.y, out this.x, out this.y);
    }

    public object Clone()
    {
        return new PointD2(this.x, this.y);
    }
}
