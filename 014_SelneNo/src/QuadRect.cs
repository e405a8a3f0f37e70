#nullable disable
using System;
using System.Drawing;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

internal sealed class QuadRect
{
    private double left;
    private double top;
    private double right;
    private double bottom;
    private Int32 quadVersion;

    public double Left { get { return this.left; } set { this.left = value; } }

    public double Top { get { return this.top; } set { this.top = value; } }

    public double Right { get { return this.right; } set { this.right = value; } }

    public double Bottom { get { return this.bottom; } set { this.bottom = value; } }

    public Int32 QuadVersion { get { return this.quadVersion; } set { this.quadVersion = value; } }

    public SelneNo.Rectangle Bounds
    {
        get
        {
            return SelneNo.Rectangle.FromLeftTopRightBottom((int)Math.Round(Left), (int)Math.Round(Top), (int)Math.Round(Right), (int)Math.Round(Bottom));
        }

        set
        {
            Left = value.Left;
            Top = value.Top;
            Right = value.Right;
            Bottom = value.Bottom;
        }
    }

    internal double GetWidth()
    {
        double width = Right - Left;
        return width;
    }

    internal double GetHeight()
    {
        double height = Bottom - Top;
        return height;
    }
}
