using System;
using System.Collections.Generic;
using System.Linq;

using SelneNo;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.Shapes;

internal static class GeometryHelper
{
    /// <summary>
    /// Convert Figure to array of Points
    /// </summary>
    /// <param name="figure">
    /// Figure with shapes
    /// </param>
    /// <returns> array of Points </returns>
    internal static Point[] GetFigurePoints(Figure figure)
    {
        var shapes = figure.Shapes;
        // Capacity guess of 16 points per shape plus one, to limit list regrowth; the list still
        // grows if flattening yields more.
        var points = new List<Point>((shapes.Length + 1) * 16);
        foreach (var shape in shapes)
        {
            points.AddRange(GetShapePoints(shape));
        }
        return points.ToArray();
    }
    internal static Point[] GetShapePoints(Shape shape)
    {
        if (shape is BezierShape bs)
        {
            return GeometryConverter.RoundToPoints(FlattenBezier(bs.Points), 0);
        }
        if (shape is PolygonShape ps)
        {
            return GeometryConverter.RoundToPoints(ps.Points, 0);
        }

        if (shape is RectangleShape rs)
        {
            var points = new[] { rs.LeftTop, rs.RightTop, rs.RightBottom, rs.LeftBottom };
            return GeometryConverter.RoundToPoints(points, 0);
        }

        // Shapes of any other type contribute no points.
        return new Point[] { };
    }

    internal static PointF[] FlattenBezier(PointF[] points)
    {
        // A cubic Bézier chain needs 1 + 3n points: a start point followed by n groups of two
        // controls and an end point, e.g. 4, 7, 10.
        if ((points.Length - 1) % 3 != 0) throw new ArgumentException("Wrong number of points: " + points.Length + StringTable.GetString(1522764900));

        int t_max = (points.Length - 1) / 3;
        var result = new List<PointF>();

        var p0 = points[0];
        int pointsRead = 1;
        for (int tpos = 0; tpos < t_max; tpos++)
        {
            double t = 0;
            var p1 = points[pointsRead++];
            var p2 = points[pointsRead++];
            var p3 = points[pointsRead++];
            // The control polygon length bounds the curve length; short segments (under 100 units)
            // get 10 steps, longer ones 100.
            double len = distance(p0, p1) + distance(p1, p2) + distance(p2, p3);
            double step = len < 100 ? 0.1 : 0.01;
            // Runs to half a step past 1 so the end point is included despite float drift; with
            // step 0.1 that is 11 samples. Each segment repeats the shared joint point of the
            // previous segment.
            while (t < 1 + step / 2)
            {
                result.Add(EvaluateCubicBezier(t, p0, p1, p2, p3));
                t += step;
            }
            // The end point of this segment is the start of the next.
            p0 = p3;
        }

        return result.ToArray();
    }
    private static double distance(PointF p0, PointF p1)
    {
        var dx = p1.X - p0.X;
        var dy = p1.Y - p0.Y;
        return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// Calculates a point on a cubic Bézier Curve defined by four coordinates
    /// </summary>
    /// <param name="t">
    /// parameter between 0 (start point) and 1 (end point)
    /// </param>
    /// <param name="p0">
    /// start point
    /// </param>
    /// <param name="p1">
    /// first control point
    /// </param>
    /// <param name="p2">
    /// second control point
    /// </param>
    /// <param name="p3">
    /// end point
    /// </param>
    /// <returns>
    /// point on a cubic Bézier Curve
    /// </returns>
    internal static PointF EvaluateCubicBezier(
        double t,
        PointF p0,
        PointF p1,
        PointF p2,
        PointF p3
    )
    {

        PointF newpoint = new PointF();

        // Bernstein form: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3; t=0 gives p0 and
        // t=1 gives p3.
        double t2, _t, _t2;
        t2 = t * t;
        double t3 = t2 * t;
        _t = 1 - t;
        _t2 = _t * _t;
        double _t3 = _t2 * _t;

        newpoint.X = (float)(_t3 * p0.X + 3 * _t2 * t * p1.X + 3 * _t * t2 * p2.X + t3 * p3.X);

        newpoint.Y = (float)(_t3 * p0.Y + 3 * _t2 * t * p1.Y + 3 * _t * t2 * p2.Y + t3 * p3.Y);

        return newpoint;

    }

    /// <summary>
    /// Returns Encoding for KnownType character set
    /// <param name="characterSet"></param>
    /// <returns></returns>
    /// </summary>
    internal static System.Text.Encoding GetEncoding(WmfCharacterSet characterSet)
    {
        switch (characterSet)
        {
            // Ansi and Default both map to code page 1252, Western Latin 1.
            case WmfCharacterSet.Ansi: //Windows 3.1 Latin 1 (US, Western Europe)
            case WmfCharacterSet.Default:
                return EncodingHelper.GetEncodingByCodePage(1252);
            case WmfCharacterSet.Symbol:
                return EncodingHelper.GetEncodingByName(StringTable.GetString(1522677852));
            case WmfCharacterSet.Mac:
                return EncodingHelper.GetEncodingByName(StringTable.GetString(1522678222));
            case WmfCharacterSet.Shiftjis: //Japanese
                return EncodingHelper.GetEncodingByCodePage(932);
            case WmfCharacterSet.Hangul: //Korean
                return EncodingHelper.GetEncodingByCodePage(949);
            case WmfCharacterSet.Johab: //Korean (Johab) 
                return EncodingHelper.GetEncodingByCodePage(1361);
            case WmfCharacterSet.Gb2312: //Chinese Simplified
                return EncodingHelper.GetEncodingByCodePage(936);
            case WmfCharacterSet.Chinesebig5: //Chinese Traditional
                return EncodingHelper.GetEncodingByCodePage(950);
            case WmfCharacterSet.Greek:
                return EncodingHelper.GetEncodingByCodePage(1253);
            case WmfCharacterSet.Turkish:
                return EncodingHelper.GetEncodingByCodePage(1254);
            case WmfCharacterSet.Vietnamese:
                return EncodingHelper.GetEncodingByCodePage(1258);
            case WmfCharacterSet.Hebrew:
                return EncodingHelper.GetEncodingByCodePage(1255);
            case WmfCharacterSet.Arabic:
                return EncodingHelper.GetEncodingByCodePage(1256);
            case WmfCharacterSet.Baltic:
                return EncodingHelper.GetEncodingByCodePage(1257);
            case WmfCharacterSet.Russian:
                return EncodingHelper.GetEncodingByCodePage(1251);
            case WmfCharacterSet.Thai: //Thai (TH)
                return EncodingHelper.GetEncodingByCodePage(874);
            case WmfCharacterSet.Easteurope:
                return EncodingHelper.GetEncodingByCodePage(1250);
            case WmfCharacterSet.Oem:
                return EncodingHelper.GetEncodingByCodePage(437); //Western Europe (United States of America)
            // Character sets not listed here raise ArgumentOutOfRangeException rather than falling
            // back to a default encoding.
            default:
                throw new ArgumentOutOfRangeException("characterSet", characterSet, null);
        }
    }
}
