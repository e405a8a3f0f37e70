/*
 * Axis-aligned 2D box in doubles that grows to cover points and can be padded. The parameterless
 * constructor starts inverted, with min at double.MaxValue and max at double.MinValue, so the
 * first IncludePoint sets all four edges to that point. Width and Height are plain differences, so
 * a box that has never received a point reports negative sizes.
 */
using System;

using ZenviNor;
using ZenviNor.Primitives;

internal sealed class BoundingBox7
{
    private double minX;
    private double minY;
    private double maxX;
    private double maxY;

    public BoundingBox7()
    {
        this.SetMinX(double.MaxValue);
        this.SetMinY(double.MaxValue);
        this.SetMaxX(double.MinValue);
        this.SetMaxY(double.MinValue);
    }

    public BoundingBox7(double minX, double minY, double maxX, double maxY)
    {
        this.SetMinX(minX);
        this.SetMinY(minY);
        this.SetMaxX(maxX);
        this.SetMaxY(maxY);
    }

    internal double GetMinX()
    {
        return this.minX;
    }

    private void SetMinX(double value)
    {
        this.minX = value;
    }

    internal double GetMinY()
    {
        return this.minY;
    }

    private void SetMinY(double value)
    {
        this.minY = value;
    }

    internal double GetMaxX()
    {
        return this.maxX;
    }

    private void SetMaxX(double value)
    {
        this.maxX = value;
    }

    internal double GetMaxY()
    {
        return this.maxY;
    }

    private void SetMaxY(double value)
    {
        this.maxY = value;
    }

    internal double Width()
    {
        return this.GetMaxX() - this.GetMinX();
    }

    internal double Height()
    {
        return this.GetMaxY() - this.GetMinY();
    }

    /// <summary>
    /// Example: starting from the empty box, IncludePoint(2, 5) then IncludePoint(4, 1) gives min
    /// (2, 1) and max (4, 5), so Width is 2 and Height is 4.
    /// </summary>
    internal void IncludePoint(double x, double y)
    {
        this.SetMinX(System.Math.Min(this.GetMinX(), x));
        this.SetMinY(System.Math.Min(this.GetMinY(), y));
        this.SetMaxX(System.Math.Max(this.GetMaxX(), x));
        this.SetMaxY(System.Math.Max(this.GetMaxY(), y));
    }

    /// <summary>
    /// Each side moves outward, so the width grows by 2·dx and the height by 2·dy. Negative values
    /// shrink the box and can invert it.
    /// </summary>
    internal void Inflate(double dx, double dy)
    {
        this.SetMinX(this.GetMinX() - dx);
        this.SetMaxX(this.GetMaxX() + dx);
        this.SetMinY(this.GetMinY() - dy);
        this.SetMaxY(this.GetMaxY() + dy);
    }

    /// <summary>
    /// All four comparisons are inclusive, so points lying on an edge count as inside.
    /// </summary>
    internal bool Contains(PointKey2 point)
    {
        if (point.GetX() >= this.GetMinX() && point.GetX() <= this.GetMaxX())
        {
            if (point.GetY() >= this.GetMinY())
            {
                return point.GetY() <= this.GetMaxY();
            }
        }

        return false;
    }
}
