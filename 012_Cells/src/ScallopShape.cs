/*
 * Builds a closed scalloped ring inside the given bounds. For each of ScallopCount scallops it
 * adds an arc on an inner circle, then an arc on an outer circle that lies one ring thickness
 * further out. Each arc occupies a step of π/ScallopCount, so 2 × ScallopCount steps go once round
 * the circle.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

#nullable disable
internal sealed class ScallopShape : ShapeBase3
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int ScallopCount = 6;

  internal ScallopShape(Canvas canvas, float offsetX, float offsetY, Shape2 shape) : base(canvas, offsetX, offsetY, shape)
  {
  }

  internal override GraphicsPath CreatePath(RectangleF bounds)
  {
    float step = (float) (Math.PI / this.ScallopCount);
    float sweepAngle = (float) (step * 180f / Math.PI);
    // Thickness is 10% of the shorter side, capped at 40. For 200×100 bounds it is 10, and the
    // inner radius is 40.
    float thickness = (float) Math.Min(40.0, 0.1 * Math.Min(bounds.Width, bounds.Height));
    float radius = Math.Min(bounds.Width, bounds.Height) / 2f - thickness;
    float halfThickness = thickness / 2f;
    // The outer arc's angle makes its length equal to the inner arc length minus half the
    // thickness, and outerOffset centres that arc in its step.
    float extraRadian = (radius * step - halfThickness) / (radius + thickness);
    float outerSweepAngle = (float) (extraRadian * 180f / Math.PI);
    float outerOffset = (step - extraRadian) / 2f;
    // The first arc starts half a step past -π/2, which is the top of the shape because GDI+
    // measures angles with y pointing down.
    float angle = step / 2f - 1.5707964f;
    PointF center = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
    RectangleF innerRect = new RectangleF(center.X - radius, center.Y - radius, 2f * radius, 2f * radius);
    RectangleF outerRect = new RectangleF(center.X - radius - thickness, center.Y - radius - thickness, 2f * (radius + thickness), 2f * (radius + thickness));
    GraphicsPath path = new GraphicsPath();
    for (int index = 0; index < this.ScallopCount; ++index)
    {
      float startAngle = (float) (angle * 180f / Math.PI);
      path.AddArc(innerRect, startAngle, sweepAngle);
      angle += step;
      float outerStartAngle = (float) ((angle + outerOffset) * 180f / Math.PI);
      path.AddArc(outerRect, outerStartAngle, outerSweepAngle);
      angle += step;
    }
    path.CloseFigure();
    return path;
  }
}
