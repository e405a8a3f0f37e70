/*
 * Computes axis-aligned bounding rectangles for several geometry kinds. Point lists go through
 * BoundsOfPoints, and collections of sub-items go through BoundsOfPayloads, which merges the
 * bounds each item reports. Four-point curves go through BoundsOfCurve, which adds the curve's
 * turning points to its end points. Some shape kinds simply return the bounds their own payload
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal static class GeometryBounds
{
  public static RectangleF BoundsOfTriangle(Triangle triangle)
  {
    PointF first = triangle.lhv()[0].eUEiFd();
    PointF second = triangle.lhv()[1].eUEiFd();
    PointF third = triangle.lhv()[2].eUEiFd();
    // The box spans the minimum and maximum of all three vertices on each axis, so vertex order
    // does not matter.
    float left = Math.Min(first.X, Math.Min(second.X, third.X));
    float top = Math.Min(first.Y, Math.Min(second.Y, third.Y));
    float right = Math.Max(first.X, Math.Max(second.X, third.X));
    float bottom = Math.Max(first.Y, Math.Max(second.Y, third.Y));
    return new RectangleF(left, top, right - left, bottom - top);
  }

  public static RectangleF BoundsOfShape(Shape shape) => shape.mpa().NUEiFd();

  public static RectangleF BoundsOfCurve(RecordDecodeState curve)
  {
    // Any point count other than four falls back to the bounds of the points themselves, which
    // ignore curvature.
    if (curve.ibz() != 4)
      return GeometryBounds.BoundsOfPoints(curve.ica());
    float x0 = curve.ica()[0].eUEiFd().X;
    float y0 = curve.ica()[0].eUEiFd().Y;
    float x1 = curve.ica()[1].eUEiFd().X;
    float y1 = curve.ica()[1].eUEiFd().Y;
    float x2 = curve.ica()[2].eUEiFd().X;
    float y2 = curve.ica()[2].eUEiFd().Y;
    float x3 = curve.ica()[3].eUEiFd().X;
    float y3 = curve.ica()[3].eUEiFd().Y;
    List<float> roots = new List<float>();
    // For each axis, the derivative of the cubic Bézier is quadratic·t² + linear·t + constant, and
    // its roots in (0,1) are where that coordinate turns.
    for (int axis = 0; axis < 2; ++axis)
    {
      float linear;
      float quadratic;
      float constant;
      if (axis == 0)
      {
        linear = 6f * x0 - 12f * x1 + 6f * x2;
        quadratic = -3f * x0 + 9f * x1 - 9f * x2 + 3f * x3;
        constant = 3f * x1 - 3f * x0;
      }
      else
      {
        linear = 6f * y0 - 12f * y1 + 6f * y2;
        quadratic = -3f * y0 + 9f * y1 - 9f * y2 + 3f * y3;
        constant = 3f * y1 - 3f * y0;
      }
      // A near-zero t² coefficient leaves a linear equation, t = −constant / linear. For example,
      // x = 0, 3, 3, 0 gives quadratic 0, linear −18 and constant 9, so t = 0.5 and x(0.5) = 2.25,
      // the right edge.
      if (Math.Abs(quadratic) < 1E-12)
      {
        if (!(Math.Abs(linear) < 1E-12))
        {
          float root = -constant / linear;
          if (0f < root && root < 1f)
            roots.Add(root);
        }
      }
      else
      {
        float discriminant = linear * linear - 4f * constant * quadratic;
        float sqrt = (float) Math.Sqrt((double) discriminant);
        // A negative discriminant makes sqrt NaN, but both roots are skipped then. Roots of
        // exactly 0 or 1 are excluded because the end points are added below.
        if (!(discriminant < 0f))
        {
          float firstRoot = (-linear + sqrt) / (2f * quadratic);
          if (0f < firstRoot && firstRoot < 1f)
            roots.Add(firstRoot);
          float secondRoot = (-linear - sqrt) / (2f * quadratic);
          if (0f < secondRoot && secondRoot < 1f)
            roots.Add(secondRoot);
        }
      }
    }
    int count = roots.Count;
    List<PointF> points = new List<PointF>();
    // Each t, from either axis, is evaluated as a full point. Walking the list backwards doesn't
    // change the min and max.
    while (count-- != 0)
    {
      float t = roots[count];
      float mt = 1f - t;
      float x = mt * mt * mt * x0 + 3f * mt * mt * t * x1 + 3f * mt * t * t * x2 + t * t * t * x3;
      float y = mt * mt * mt * y0 + 3f * mt * mt * t * y1 + 3f * mt * t * t * y2 + t * t * t * y3;
      points.Add(new PointF(x, y));
    }
    // The end points are always included, so the box spans at least them.
    points.Add(new PointF(x0, y0));
    points.Add(new PointF(x3, y3));
    float left = points[0].X;
    float top = points[0].Y;
    float right = points[0].X;
    float bottom = points[0].Y;
    for (int index = 1; index < points.Count; ++index)
    {
      left = Math.Min(left, points[index].X);
      top = Math.Min(top, points[index].Y);
      right = Math.Max(right, points[index].X);
      bottom = Math.Max(bottom, points[index].Y);
    }
    return new RectangleF(left, top, right - left, bottom - top);
  }

  public static RectangleF BoundsOfPath(PathGeometry path) => GeometryBounds.BoundsOfPoints(path.kzl());

  public static RectangleF BoundsOfGroup(GroupShape group) => GeometryBounds.BoundsOfPayloads(group.mms());

  public static RectangleF BoundsOfItem(ItemShape item) => item.npk().NUEiFd();

  public static RectangleF BoundsOfLayer(LayerShape layer) => GeometryBounds.BoundsOfPayloads(layer.jiz());

  public static RectangleF BoundsOfCluster(ClusterShape cluster) => cluster.jhq().NUEiFd();

  public static RectangleF BoundsOfSet(SetShape shape) => GeometryBounds.BoundsOfPayloads(shape.kca());

  public static RectangleF BoundsOfPoints(RecordPayload[] points)
  {
    // Null or fewer than two points gives RectangleF.Empty, so a single point yields no box.
    if (points == null || points.Length < 2)
      return RectangleF.Empty;
    PointF min = points[0].eUEiFd();
    float maxX = min.X;
    float maxY = min.Y;
    PointF point;
    for (int index = 1; index < points.Length; ++index)
    {
      point = points[index].eUEiFd();
      min.X = Math.Min(min.X, point.X);
      min.Y = Math.Min(min.Y, point.Y);
      maxX = Math.Max(maxX, point.X);
      maxY = Math.Max(maxY, point.Y);
    }
    return new RectangleF(min.X, min.Y, maxX - min.X, maxY - min.Y);
  }

  private static RectangleF BoundsOfPayloads(Payload2[] payloads)
  {
    if (payloads == null || payloads.Length == 0)
      return RectangleF.Empty;
    RectangleF firstBounds = payloads[0].NUEiFd();
    // Corners are normalised with Min and Max, so a rectangle with negative width or height still
    // contributes its full extent. A null or empty array gives Empty.
    PointF min = new PointF(Math.Min(firstBounds.Left, firstBounds.Right), Math.Min(firstBounds.Top, firstBounds.Bottom));
    PointF max = new PointF(Math.Max(firstBounds.Left, firstBounds.Right), Math.Max(firstBounds.Top, firstBounds.Bottom));
    for (int index = 1; index < payloads.Length; ++index)
    {
      RectangleF bounds = payloads[index].NUEiFd();
      min.X = Math.Min(min.X, Math.Min(bounds.Left, bounds.Right));
      min.Y = Math.Min(min.Y, Math.Min(bounds.Top, bounds.Bottom));
      max.X = Math.Max(max.X, Math.Max(bounds.Left, bounds.Right));
      max.Y = Math.Max(max.Y, Math.Max(bounds.Top, bounds.Bottom));
    }
    return new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
  }
}
