/*
 * Stores a rectangle as four double edges plus an integer mode. It converts to and from an integer
 * Rectangle by its edges rather than by origin and size.
 */
using System;
using ZenviNor;

internal sealed class RectBounds
{
    private double left;

    private double top;

    private double right;

    private double bottom;

    private int mode;

    public double Left()
    {
        return left;
    }

    public void SetLeft(double value)
    {
        left = value;
    }

    public double Top()
    {
        return top;
    }

    public void SetTop(double value)
    {
        top = value;
    }

    public double Right()
    {
        return right;
    }

    public void SetRight(double value)
    {
        right = value;
    }

    public double Bottom()
    {
        return bottom;
    }

    public void SetBottom(double value)
    {
        bottom = value;
    }

    public int Mode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }

    public Rectangle ToRectangle()
    {
        // Each edge is rounded separately with Math.Round, which rounds halves to even: 0.5
        // becomes 0 and 1.5 becomes 2. The rounded width can therefore differ from a rounded
        // Width().
        int x = (int)System.Math.Round(Left());
        int y = (int)System.Math.Round(Top());
        return Rectangle.FromLeftTopRightBottom(x, y, (int)System.Math.Round(Right()), (int)System.Math.Round(Bottom()));
    }

    /// <summary>
    /// Only the four edges are copied; mode keeps its previous value.
    /// </summary>
    public void FromRectangle(Rectangle rect)
    {
        SetLeft(rect.Left);
        SetTop(rect.Top);
        SetRight(rect.Right);
        SetBottom(rect.Bottom);
    }

    /// <summary>
    /// Width and Height are not clamped, so swapped edges give negative sizes.
    /// </summary>
    internal double Width()
    {
        return Right() - Left();
    }

    internal double Height()
    {
        return Bottom() - Top();
    }
}
