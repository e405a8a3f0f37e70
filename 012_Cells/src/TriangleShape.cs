/*
 * Draws a triangle with its base along the top edge of a rectangle and its apex at the bottom
 * centre. Draw first narrows the rectangle to the middle half of its width and the top half of its
 * height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TriangleShape : ShapeBase2
{
  internal override GraphicsPath CreateTriangle(RectangleF bounds)
  {
    float x1 = bounds.X;
    float y1 = bounds.Y;
    float width1 = bounds.Width;
    float height = bounds.Height;
    PointF[] points = new PointF[3];
    points[0] = new PointF(x1, y1);
    points[1] = new PointF(x1 + width1, y1);
    points[2] = new PointF(x1 + width1 / 2f, y1 + height);
    GraphicsPath path = new GraphicsPath();
    path.AddPolygon(points);
    return path;
  }

  internal override void Draw(RectangleF bounds)
  {
    bounds = this.GetInnerBounds(bounds);
    base.Draw(bounds);
  }

  private RectangleF GetInnerBounds(RectangleF bounds)
  {
    // Example: bounds (0, 0, 100, 80) become (25, 0, 50, 40).
    float x = bounds.X + bounds.Width / 4f;
    float y = bounds.Y;
    float width = bounds.Width / 2f;
    float height = bounds.Height / 2f;
    return new RectangleF(x, y, width, height);
  }
}
