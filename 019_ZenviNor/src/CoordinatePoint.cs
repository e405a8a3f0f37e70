/*
 * Mutable 2D point that can carry an ItemCollection6 as its appearance. Duplicate and Clone both
 * copy only x and y, so the copy's appearance is null; Translate and ApplyTransform change this
 * instance in place.
 */
using System;

internal sealed class CoordinatePoint : IGeometry, ICloneable
{
    private double x;
    private double y;
    private ItemCollection6 appearance;

    public CoordinatePoint(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX() => this.x;

    public void SetX(double val) => this.x = val;

    public double GetY() => this.y;

    public void SetY(double val) => this.y = val;

    internal ItemCollection6 GetAppearance() => this.appearance;

    internal void SetAppearance(ItemCollection6 e) => this.appearance = e;

    public IGeometry Duplicate() => (IGeometry) new CoordinatePoint(this.x, this.y);

    public void Translate(double dx, double dy)
    {
        this.x += dx;
        this.y += dy;
    }

    public void ApplyTransform(AffineMatrix matrix)
    {
        // The matrix writes the transformed coordinates straight back into the fields through the
        // out parameters.
        matrix.TransformPoint(this.x, this.y, out this.x, out this.y);
    }

    public object Clone() => (object) new CoordinatePoint(this.x, this.y);
}
