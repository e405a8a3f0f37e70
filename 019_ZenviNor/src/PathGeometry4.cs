/*
 * Turns path items into integer point lists. Cubic Bézier items are sampled by FlattenCurve
 * through EvaluateBezier, polylines pass through, and rectangles become four corners; GetPoints
 * joins the results for every item of a shape. GetEncoding separately maps a font charset to a
 * text encoding.
 */
using System;

internal static class PathGeometry4
  {
    /// <summary>
    /// Uses the Bernstein form (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3. At t = 0.5 the
    /// weights are 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    internal static ZenviNor.PointF EvaluateBezier(
      double t,
      ZenviNor.PointF p0,
      ZenviNor.PointF p1,
      ZenviNor.PointF p2,
      ZenviNor.PointF p3)
    {
      ZenviNor.PointF point = new ZenviNor.PointF();
      double num1 = t * t * t;
      double num2 = t * t;
      double num3 = 1.0 - t;
      double num4 = num3 * num3 * num3;
      double num5 = num3 * num3;
      point.X = (float) (num4 * (double) p0.X + 3.0 * num5 * t * (double) p1.X + 3.0 * num3 * num2 * (double) p2.X + num1 * (double) p3.X);
      point.Y = (float) (num4 * (double) p0.Y + 3.0 * num5 * t * (double) p1.Y + 3.0 * num3 * num2 * (double) p2.Y + num1 * (double) p3.Y);
      return point;
    }

    internal static ZenviNor.PointF[] FlattenCurve(ZenviNor.PointF[] p)
    {
      // Points must be one start point plus three per segment (1, 4, 7, ...). An empty array also
      // fails, because -1 % 3 is -1.
      if ((p.Length - 1) % 3 != 0)
      {
        string text1 = ResourceStrings2.GetString(-923761957);
        string text2 = p.Length.ToString() + ResourceStrings2.GetString(-923762040);
        throw new ArgumentException(text1 + text2);
      }
      int num = (p.Length - 1) / 3;
      System.Collections.Generic.List<ZenviNor.PointF> pointFList = new System.Collections.Generic.List<ZenviNor.PointF>();
      ZenviNor.PointF p0 = p[0];
      int index1 = 1;
      for (int index2 = 0; index2 < num; ++index2)
      {
        double t = 0.0;
        ZenviNor.PointF p1 = p[index1++];
        ZenviNor.PointF p2 = p[index1++];
        ZenviNor.PointF p3 = p[index1++];
        // The step depends on the control polygon length: under 100 units a segment gets 11
        // samples (step 0.1), otherwise 101 (step 0.01).
        double num1 = PathGeometry4.GetDistance(p0, p1) + PathGeometry4.GetDistance(p1, p2) + PathGeometry4.GetDistance(p2, p3) < 100.0 ? 0.1 : 0.01;
        // Comparing against 1 plus half a step keeps the sample near t = 1 despite floating-point
        // drift, so each segment ends at p3 within rounding. Each segment's first sample repeats
        // the previous end, so seven short-segment points give 22 samples.
        while (t < 1.0 + num1 / 2.0)
        {
          pointFList.Add(PathGeometry4.EvaluateBezier(t, p0, p1, p2, p3));
          t += num1;
        }
        // Consecutive segments share an endpoint, so the next segment starts at this p3.
        p0 = p3;
      }
      return pointFList.ToArray();
    }

    internal static ZenviNor.Point[] GetPoints(CompositeShape e)
    {
      System.Collections.Generic.List<ZenviNor.Point> pointList = new System.Collections.Generic.List<ZenviNor.Point>();
      for (int index = 0; index < e.GetItems().Length; ++index)
        pointList.AddRange((System.Collections.Generic.IEnumerable<ZenviNor.Point>) PathGeometry4.GetShapePoints(e.GetItems()[index]));
      return pointList.ToArray();
    }

    internal static ZenviNor.Point[] GetShapePoints(PathSegment2 v)
    {
      if (v is BezierPathShape bezierShape)
        return PointConverter2.ToPoint(PathGeometry4.FlattenCurve(bezierShape.GetPoints()));
      if (v is PolylineShape polylineShape)
        return PointConverter2.ToPoint(polylineShape.GetPoints());
      // Corners are listed top-left, top-right, bottom-right, bottom-left, so the points go round
      // the rectangle in order.
      if (v is RectangleEdgeBuilder rectangle)
        return PointConverter2.ToPoint(new ZenviNor.PointF[4]
        {
          rectangle.GetTopLeft(),
          rectangle.GetTopRight(),
          rectangle.GetBottomRight(),
          rectangle.GetBottomLeft()
        });
      // Any other item type contributes no points rather than failing.
      return new ZenviNor.Point[0];
    }

    private static double GetDistance(ZenviNor.PointF a, ZenviNor.PointF b)
    {
      double num1 = (double) b.X - (double) a.X;
      double num2 = (double) b.Y - (double) a.Y;
      double num3 = System.Math.Sqrt(num1 * num1 + num2 * num2);
      return num3;
    }

    /// <summary>
    /// Ansi and Default both map to code page 1252, and Symbol and Mac are looked up by encoding
    /// name. Any charset not listed throws ArgumentOutOfRangeException.
    /// </summary>
    internal static System.Text.Encoding GetEncoding(FontCharset2 a)
    {
      switch (a)
      {
        case FontCharset2.Ansi:
          return EncodingHelper2.GetEncoding(1252);
        case FontCharset2.Default:
          return EncodingHelper2.GetEncoding(1252);
        case FontCharset2.Symbol:
          return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320664));
        case FontCharset2.Mac:
          return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321082));
        case FontCharset2.Shiftjis:
          return EncodingHelper2.GetEncoding(932);
        case FontCharset2.Hangul:
          return EncodingHelper2.GetEncoding(949);
        case FontCharset2.Johab:
          return EncodingHelper2.GetEncoding(1361);
        case FontCharset2.Gb2312:
          return EncodingHelper2.GetEncoding(936);
        case FontCharset2.Chinesebig5:
          return EncodingHelper2.GetEncoding(950);
        case FontCharset2.Greek:
          return EncodingHelper2.GetEncoding(1253);
        case FontCharset2.Turkish:
          return EncodingHelper2.GetEncoding(1254);
        case FontCharset2.Vietnamese:
          return EncodingHelper2.GetEncoding(1258);
        case FontCharset2.Hebrew:
          return EncodingHelper2.GetEncoding(1255);
        case FontCharset2.Arabic:
          return EncodingHelper2.GetEncoding(1256);
        case FontCharset2.Baltic:
          return EncodingHelper2.GetEncoding(1257);
        case FontCharset2.Russian:
          return EncodingHelper2.GetEncoding(1251);
        case FontCharset2.Thai:
          return EncodingHelper2.GetEncoding(874);
        case FontCharset2.Easteurope:
          return EncodingHelper2.GetEncoding(1250);
        case FontCharset2.Oem:
          return EncodingHelper2.GetEncoding(437);
        default:
          throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761745), (object) a, (string) null);
      }
    }
  }
