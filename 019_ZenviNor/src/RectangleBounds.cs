/*
 * Holds rectangle edges as doubles plus an integer mode and converts to and from the integer
 * ZenviNor.Rectangle: ToRectangle rounds each edge separately and FromRectangle copies the edges
 * back, leaving mode untouched.
 */
using System;

/// <summary>
/// Rectangle bounds stored as double coordinates.
/// </summary>
internal sealed class RectangleBounds
{
    private double left;
    private double top;
    private double right;
    private double bottom;
    private int mode;

    public double GetLeft()
    {
        return this.left;
    }

    public void SetLeft(double value)
    {
        this.left = value;
    }

    public double GetTop()
    {
        return this.top;
    }

    public void SetTop(double value)
    {
        this.top = value;
    }

    public double GetRight()
    {
        return this.right;
    }

    public void SetRight(double value)
    {
        this.right = value;
    }

    public double GetBottom()
    {
        return this.bottom;
    }

    public void SetBottom(double value)
    {
        this.bottom = value;
    }

    public int GetMode()
    {
        return this.mode;
    }

    public void SetMode(int value)
    {
        this.mode = value;
    }

    internal ZenviNor.Rectangle ToRectangle()
    {
        // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4; edges round
        // independently, so left 0.5 and right 1.5 give 0 and 2, a width of 2 instead of 1.
        int left = (int)Math.Round((double)this.left);
        int top = (int)Math.Round((double)this.top);
        int right = (int)Math.Round((double)this.right);
        int bottom = (int)Math.Round((double)this.bottom);
        return ZenviNor.Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
    }

    internal void FromRectangle(ZenviNor.Rectangle rc)
    {
        // Whole-number edges convert exactly, so a Rectangle survives FromRectangle then
        // ToRectangle unchanged.
        this.left = (double)rc.Left;
        this.top = (double)rc.Top;
        this.right = (double)rc.Right;
        this.bottom = (double)rc.Bottom;
    }
}
