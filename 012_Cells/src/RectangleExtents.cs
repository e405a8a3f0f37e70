/*
 * Grows a RectangleF in place so it covers a given point, handling each axis separately; a point
 * already inside leaves the rectangle unchanged.
 */
using System.Drawing;

internal struct RectangleExtents
{
  public static void ExpandToPoint(ref RectangleF rect, PointF point)
  {
    RectangleExtents.ExpandToX(ref rect, point.X);
    RectangleExtents.ExpandToY(ref rect, point.Y);
  }

  public static void ExpandToX(ref RectangleF rect, float x)
  {
    if (x < rect.X)
    {
      // Width is computed before X moves because Right depends on X. Example: X 10, width 5 and x
      // 4 give width 11 at X 4.
      rect.Width = rect.Right - x;
      rect.X = x;
    }
    else
    {
      if (x <= rect.Right)
        return;
      rect.Width = x - rect.X;
    }
  }

  public static void ExpandToY(ref RectangleF rect, float y)
  {
    if (y < rect.Y)
    {
      rect.Height = rect.Bottom - y;
      rect.Y = y;
    }
    else
    {
      if (y <= rect.Bottom)
        return;
      rect.Height = y - rect.Y;
    }
  }
}
