using System.Drawing;

/// <summary>
/// Grows a RectangleF in place so it covers a coordinate. A value below the left or top edge moves
/// that edge and keeps the far edge fixed, and a value beyond the far edge stretches the size. X
/// 10, width 5 and x 4 give X 4, width 11.
/// </summary>
struct RectangleBounds
{
    public static void IncludePoint(ref RectangleF rect, PointF point)
    {
        IncludeX(ref rect, point.X);
        IncludeY(ref rect, point.Y);
    }

    public static void IncludeX(ref RectangleF rect, float x)
    {
        if (x < rect.X)
        {
            rect.Width = rect.Right - x;
            rect.X = x;
        }
        else if (x > rect.Right)
        {
            rect.Width = x - rect.X;
        }
    }

    public static void IncludeY(ref RectangleF rect, float y)
    {
        if (y < rect.Y)
        {
            rect.Height = rect.Bottom - y;
            rect.Y = y;
        }
        else if (y > rect.Bottom)
        {
            rect.Height = y - rect.Y;
        }
    }
}
