/*
 * Holds one mutable point with a link to a parent list; the point can be shifted, transformed in
 * place by a matrix, or cloned. Both clone methods copy only the coordinates, so a clone starts
 * with no parent.
 */
using System;

internal sealed class ClosePathSegment : ICloneablePath, ICloneable
{
    private double x;
    private double y;
    private TypedItemList parent;

    internal ClosePathSegment(double x, double y)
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

    internal TypedItemList GetParent()
    {
        return parent;
    }

    internal void SetParent(TypedItemList value)
    {
        parent = value;
    }

    public ICloneablePath Clone2()
    {
        return new ClosePathSegment(x, y);
    }

    public void MoveBy(double dx, double dy)
    {
        x += dx;
        y += dy;
    }

    public void Append(AffineMatrix3 matrix)
    {
        // Passes x and y as the out targets, so the transformed point overwrites the stored one.
        matrix.Transform(x, y, out x, out y);
    }

    public object Clone()
    {
        return new ClosePathSegment(x, y);
    }
}
