/*
 * Holds four corner points of a segment as a PointQuad and exposes them to report visitors and
 * text output. WriteTo emits a pooled opening line, then the corners on one line in the order
 * top-left, top-right, bottom-left, bottom-right, then a pooled closing line.
 */
using System.Drawing;
using System.IO;
internal sealed class BezierSegment : IDrawable
{
  private PointQuad corners;
  public BezierSegment(PointQuad quad)
  {
    this.corners = quad;
  }
  public BezierSegment(System.Drawing.PointF topLeft, System.Drawing.PointF topRight, System.Drawing.PointF bottomLeft, System.Drawing.PointF bottomRight)
  {
    // Starts from an empty quad so every corner is set explicitly by the four setter calls that
    // follow.
    this.corners = default(PointQuad);
    this.corners.TopLeft(topLeft);
    this.corners.TopRight(topRight);
    this.corners.BottomLeft(bottomLeft);
    this.corners.BottomRight(bottomRight);
  }
  public PointQuad GetCorners()
  {
    return this.corners;
  }
  public override void Accept(ReportVisitor visitor)
  {
    // Only the VisitBegin callback is made here; no end callback follows.
    visitor.VisitBegin(this);
  }
  public override void WriteTo(System.IO.TextWriter writer)
  {
    writer.WriteLine(StringPool.Lookup(-187857114));
    // Seven slots hold four corner texts with the same pooled separator between each pair, joined
    // by a single Concat.
    string[] parts = new string[7];
    System.Drawing.PointF pointF = this.corners.TopLeft();
    parts[0] = pointF.ToString();
    parts[1] = StringPool.Lookup(-187746057);
    pointF = this.corners.TopRight();
    parts[2] = pointF.ToString();
    parts[3] = StringPool.Lookup(-187746057);
    pointF = this.corners.BottomLeft();
    parts[4] = pointF.ToString();
    parts[5] = StringPool.Lookup(-187746057);
    pointF = this.corners.BottomRight();
    parts[6] = pointF.ToString();
    writer.Write(string.Concat(parts));
    writer.WriteLine(StringPool.Lookup(-187857147));
  }
}
