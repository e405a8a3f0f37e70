/*
 * Evaluates a cubic Bézier curve given by start, end and two control points, optionally moved by
 * Offset along a direction that Point2D2 derives from a tangent. PointAt applies the cubic
 * Bernstein weights to each coordinate. ArcLength samples PointAt at fixed steps of t and sums
 * ektl of the differences between consecutive samples.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct CubicBezier
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Point2D2 Start;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Point2D2 End;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Point2D2 Control1;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Point2D2 Control2;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public float Offset;

  public CubicBezier(Point2D2 start, Point2D2 end, Point2D2 control1, Point2D2 control2)
  {
    this.Start = start;
    this.End = end;
    this.Control1 = control1;
    this.Control2 = control2;
    this.Offset = 0.0f;
  }

  public CubicBezier(float offset, Point2D2 start, Point2D2 end, Point2D2 control1, Point2D2 control2)
  {
    this.Offset = offset;
    this.Start = start;
    this.End = end;
    this.Control1 = control1;
    this.Control2 = control2;
  }

  public Point2D2 PointAt(float t)
  {
    Point2D2 point = default (Point2D2);
    float inverse = 1f - t;
    // At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125 for Start, Control1, Control2 and
    // End.
    point.ektd = this.Start.ektd * inverse * inverse * inverse + this.Control1.ektd * 3f * t * inverse * inverse + this.Control2.ektd * 3f * t * t * inverse + this.End.ektd * t * t * t;
    point.ekte = this.Start.ekte * inverse * inverse * inverse + this.Control1.ekte * 3f * t * inverse * inverse + this.Control2.ekte * 3f * t * t * inverse + this.End.ekte * t * t * t;
    if (this.Offset == 0.0f)
      return point;
    Point2D2 tangent;
    // For t > 0, the cubic point minus the quadratic of Start, Control1 and Control2 equals t
    // times the difference of the two de Casteljau quadratics, which lies along the tangent. At t
    // = 0 that difference is zero, so Control1 - Start is used instead.
    if (t == 0.0f)
      tangent = this.Control1 - this.Start;
    else
      tangent = point - this.GetQuadraticPoint(t);
    return point + Point2D2.ektp(tangent).ekto() * this.Offset;
  }

  private Point2D2 GetQuadraticPoint(float t)
  {
    Point2D2 point = default (Point2D2);
    float inverse = 1f - t;
    point.ektd = inverse * inverse * this.Start.ektd + 2f * t * inverse * this.Control1.ektd + t * t * this.Control2.ektd;
    point.ekte = inverse * inverse * this.Start.ekte + 2f * t * inverse * this.Control1.ekte + t * t * this.Control2.ekte;
    return point;
  }

  public float ArcLength(float step)
  {
    float num = 0.0f;
    Point2D2 point1 = this.PointAt(0.0f);
    // step must be positive for the loop to end. The bound 1 + step lets the last sample clamp to
    // 1; for example, step 0.3 samples 0.3, 0.6, 0.9 and 1.0.
    for (float index = step; index < 1f + step; index += step)
    {
      Point2D2 point2 = this.PointAt(Math.Min(index, 1f));
      num += (point2 - point1).ektl();
      point1 = point2;
    }
    return num;
  }
}
