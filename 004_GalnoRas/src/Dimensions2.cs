/*
 * Holds three mutable doubles and exposes them through IRectangle2, with ExpandTo growing them to
 * cover another rectangle. Fields and accessors do not line up by name: X() returns width, Width()
 * returns height, Y() returns depth, and the constructor stores imageResolution in depth.
 */
using System;
using System.Linq;

internal sealed class Dimensions2 : IRectangle2
{
    private double width;
    private double height;
    private double depth;

    public Dimensions2(double width, double height, double imageResolution)
    {
        // Document size
        SetWidth(width);
        SetHeight(height);
        SetDepth(imageResolution);
    }

    /// <summary>
    /// Enlarges the stored size so that it covers the given rectangle
    /// </summary>
    public void ExpandTo(IRectangle2 rectangle)
    {
        // Values only grow. Each field keeps the larger of itself and the other rectangle's X(),
        // Width() or Y() respectively, and a null rectangle changes nothing.
        if (rectangle == null)
        {
            return;
        }

        // Calculate page size
        SetWidth(Math.Max(width, rectangle.X()));
        SetHeight(Math.Max(height, rectangle.Width()));
        SetDepth(Math.Max(depth, rectangle.Y()));
    }

    public void ResetToZero()
    {
        SetWidth(0d);
        SetHeight(0d);
        SetDepth(0d);
    }

    #region Accessors

    public double X()
    {
        return this.width;
    }

    public void SetWidth(double value)
    {
        width = value;
    }
    public double Y()
    {
        return this.depth;
    }

    public void SetDepth(double value)
    {
        depth = value;
    }

    public double Width()
    {
        return this.height;
    }

    public void SetHeight(double value)
    {
        height = value;
    }
    public double GetExtentSum()
    {
        // Adds the width and height fields, e.g. 100 and 50 give 150; depth is not included.
        var x = X();
        var y = Width();
        return x + y;
    }
    #endregion
}
