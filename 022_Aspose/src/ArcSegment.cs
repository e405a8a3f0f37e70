/*
 * Holds a mutable 2D point and the list that owns it. Translate shifts it in place, Multiply
 * replaces both coordinates with the output of the settings' point transform, and Clone copies the
 * coordinates only, leaving the owner unset.
 */
using System;

internal sealed class ArcSegment : IAffineMatrix, ICloneable
{
    private double x;
    private double y;
    private TypedItemList owner;

    internal ArcSegment(double x, double y)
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

    internal TypedItemList GetOwner()
    {
        return owner;
    }

    internal void SetOwner(TypedItemList value)
    {
        owner = value;
    }

    public IAffineMatrix GetInverse()
    {
        return new ArcSegment(x, y);
    }

    public void Translate(double dx, double dy)
    {
        // For example, (3, 4) translated by (2, -1) becomes (5, 3).
        x += dx;
        y += dy;
    }

    public void Multiply(ExportSettings settings)
    {
        settings.TransformPoint(x, y, out x, out y);
    }

    public object Clone()
    {
        return new ArcSegment(x, y);
    }
}
