/*
 * Holds four doubles and a version number, and converts the doubles to and from an integer
 * Rectangle.
 */
using SelneNo;

internal sealed class RectangleCorners
{
    double topLeft;
    double topRight;
    double bottomRight;
    double bottomLeft;
    /// <summary>
    /// Stored and exposed only; neither conversion reads or writes it.
    /// </summary>
    int quadVersion;
    public double TopLeft
    {
        get
        {
            return topLeft;
        }
        set
        {
            topLeft = value;
        }
    }
    public double TopRight
    {
        get
        {
            return topRight;
        }
        set
        {
            topRight = value;
        }
    }
    public double BottomRight
    {
        get
        {
            return bottomRight;
        }
        set
        {
            bottomRight = value;
        }
    }
    public double BottomLeft
    {
        get
        {
            return bottomLeft;
        }
        set
        {
            bottomLeft = value;
        }
    }
    public int QuadVersion
    {
        get
        {
            return quadVersion;
        }
        set
        {
            quadVersion = value;
        }
    }
    /// <summary>
    /// Reads the fields in the order SetFromRectangle writes them: TopLeft as left, TopRight as
    /// top, BottomRight as right and BottomLeft as bottom. Each value is rounded with Math.Round's
    /// default to-even rule, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    internal Rectangle ToRectangle()
    {
        return Rectangle.FromLeftTopRightBottom(
            (int)System.Math.Round(TopLeft),
            (int)System.Math.Round(TopRight),
            (int)System.Math.Round(BottomRight),
            (int)System.Math.Round(BottomLeft));
    }
    /// <summary>
    /// A rectangle with left 3, top 5, right 10 and bottom 12 stores 3, 5, 10 and 12, and converts
    /// back unchanged.
    /// </summary>
    internal void SetFromRectangle(Rectangle rectangle)
    {
        TopLeft = rectangle.Left;
        TopRight = rectangle.Top;
        BottomRight = rectangle.Right;
        BottomLeft = rectangle.Bottom;
    }
}
