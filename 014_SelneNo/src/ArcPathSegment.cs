/*
 * Positions a path segment by composing translate, rotate, scale and translate onto the first
 * transform in d, optionally aligning the rotation with the segment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ArcPathSegment : PathRenderer3 {
    public ArcPathSegment()
    {
    }
    protected override void RenderPolyline(PointF[] a, Single b, Single c, List<Transform2D> d, Single e, Single f, Single g, Boolean h, Single i, Single j)
      {
          Transform2D transform = d[0];
          PointF pointF1 = a[0];
          PointF pointF2 = a[1];
          // With h set, g becomes the angle from a[0] to a[1] in degrees; points (0,0) and (1,1)
          // give 45, and (0,0) and (-1,0) give 180.
          if (h)
          {
              Single num = pointF2.X - pointF1.X;
              g = (Single) (Math.Atan2((Double) (pointF2.Y - pointF1.Y), (Double) num) * 180.0 / Math.PI);
          }
          transform.Translate(pointF1.X, pointF1.Y);
          transform.Rotate(g);
          transform.Scale(i, j);
          transform.Translate(b, c);
      }
    protected override String GetPropertyKey()=> StringTable.GetString(1522560131);
}
