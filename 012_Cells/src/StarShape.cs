/*
 * Draws a ten-sided outline whose vertices are fixed fractions of a box, touching all four edges.
 * CreatePath builds the closed GraphicsPath, ApplyBounds shrinks a box to the inner area spanned
 * by the side vertices, and StarPoints returns the same ten vertices as an array for other
 * callers.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
internal sealed class StarShape : ShapeBase3
{
  internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
  {
    // The origin comes from currentX and currentY, not from bounds.X and bounds.Y; only the width
    // and height are taken from bounds.
    float num = this.currentX;
    float num2 = this.currentY;
    float num3 = bounds.Width;
    float num4 = bounds.Height;
    System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
    System.Drawing.PointF[] array = new System.Drawing.PointF[10];
    // Vertices run clockwise from the left end of the top edge. For a 200 by 100 box at the
    // origin, the third point is at 0.9*200 and 0.19*100, that is (180, 19).
    array[0] = new System.Drawing.PointF(num + 0.34f * num3, num2);
    array[1] = new System.Drawing.PointF(num + 0.66f * num3, num2);
    array[2] = new System.Drawing.PointF(num + 0.9f * num3, num2 + 0.19f * num4);
    array[3] = new System.Drawing.PointF(num + num3, num2 + 0.5f * num4);
    array[4] = new System.Drawing.PointF(num + 0.9f * num3, num2 + 0.81f * num4);
    array[5] = new System.Drawing.PointF(num + 0.66f * num3, num2 + num4);
    array[6] = new System.Drawing.PointF(num + 0.34f * num3, num2 + num4);
    array[7] = new System.Drawing.PointF(num + 0.1f * num3, num2 + 0.81f * num4);
    array[8] = new System.Drawing.PointF(num, num2 + 0.5f * num4);
    array[9] = new System.Drawing.PointF(num + 0.1f * num3, num2 + 0.19f * num4);
    graphicsPath.AddLine(array[0], array[1]);
    graphicsPath.AddLine(array[1], array[2]);
    graphicsPath.AddLine(array[2], array[3]);
    graphicsPath.AddLine(array[3], array[4]);
    graphicsPath.AddLine(array[4], array[5]);
    graphicsPath.AddLine(array[5], array[6]);
    graphicsPath.AddLine(array[6], array[7]);
    graphicsPath.AddLine(array[7], array[8]);
    graphicsPath.AddLine(array[8], array[9]);
    graphicsPath.AddLine(array[9], array[0]);
    // Closing the figure joins the last segment cleanly back to the first vertex.
    graphicsPath.CloseFigure();
    return graphicsPath;
  }
  internal override System.Drawing.RectangleF ApplyBounds(System.Drawing.RectangleF bounds)
  {
    // The 0.1 and 0.19 insets match the side vertices used by CreatePath. For a 100 by 100 box at
    // the origin, the result is X 10, Y 19, width 80 and height 62, applied on both sides before
    // the base adjustment.
    float num = bounds.Width * 0.1f;
    float num2 = bounds.Height * 0.19f;
    bounds.X += num;
    bounds.Y += num2;
    bounds.Width -= 2f * num;
    bounds.Height -= 2f * num2;
    return base.ApplyBounds(bounds);
  }
  /// <summary>
  /// Returns the same ten vertices, but begins at the upper-right corner vertex and is positioned
  /// by bounds.X and bounds.Y. Callers relying on the point order must not assume it matches
  /// CreatePath.
  /// </summary>
  internal static System.Drawing.PointF[] StarPoints(System.Drawing.RectangleF bounds)
  {
    float x = bounds.X;
    float y = bounds.Y;
    float num = bounds.X + bounds.Width;
    float num2 = bounds.Y + bounds.Height;
    // The shared vertical midpoint is used by both the right-edge and left-edge vertices.
    float num3 = y + bounds.Height / 2f;
    float num4 = bounds.Width;
    float num5 = bounds.Height;
    return new System.Drawing.PointF[]
    {
      new System.Drawing.PointF(x + num4 * 0.9f, y + num5 * 0.19f),
      new System.Drawing.PointF(num, num3),
      new System.Drawing.PointF(x + num4 * 0.9f, y + num5 * 0.81f),
      new System.Drawing.PointF(x + num4 * 0.66f, num2),
      new System.Drawing.PointF(x + num4 * 0.34f, num2),
      new System.Drawing.PointF(x + num4 * 0.1f, y + num5 * 0.81f),
      new System.Drawing.PointF(x, num3),
      new System.Drawing.PointF(x + num4 * 0.1f, y + num5 * 0.19f),
      new System.Drawing.PointF(x + num4 * 0.34f, y),
      new System.Drawing.PointF(x + num4 * 0.66f, y)
    };
  }
}
