/*
 * Turns shapes into integer point lists: cubic Bezier curves are sampled at fixed steps in t,
 * polygons and rectangles are taken from their corners. FlattenFigure joins the results of each
 * shape in order. It also maps WMF character sets to text encodings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.Shapes;

internal static class GeometryHelper2
{
    /// <summary>
    /// Cubic Bernstein form; tt holds t cubed and ttt t squared, uu holds u cubed and uuu u
    /// squared. At t = 0.5 the four weights are 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    internal static PointF EvaluateBezierPoint(double t, PointF p0, PointF p1, PointF p2, PointF p3)
    {
        PointF res = default(PointF);

        var tt = t * t * t;
        var ttt = t * t;
        var u = 1.0 - t;
        var uu = u * u * u;
        var uuu = u * u;

        var x = uu * p0.X;
        x += 3 * uuu * t * p1.X;
        x += 3 * u * ttt * p2.X;
        x += tt * p3.X;

        var y = uu * p0.Y;
        y += 3 * uuu * t * p1.Y;
        y += 3 * u * ttt * p2.Y;
        y += tt * p3.Y;

        res.X = (float)x;
        res.Y = (float)y;
        return res;
    }
    /// <summary>
    /// Expects 3n + 1 points: one start, then a control, control and end triple per segment, where
    /// each end is the next segment's start.
    /// </summary>
    internal static PointF[] FlattenBezier(PointF[] points)
    {
        if ((points.Length - 1) % 3 != 0)
        {
            throw new ArgumentException("Incorrect points array. Length = " + points.Length + ", but 3*n+1 is expected.");
        }

        var x = (points.Length - 1) / 3;
        var resPoints = new List<PointF>();
        var center = points[0];
        var i = 1;
        for (var j = 0; j < x; j++)
        {
            double t = 0;
            var control1 = points[i++];
            var control2 = points[i++];
            var end = points[i++];

            // A control polygon shorter than 100 gets step 0.1, about 11 samples; a longer one
            // gets 0.01, about 101 samples.
            var step1 = GetDistance(center, control1) + GetDistance(control1, control2) + GetDistance(control2, end) < 100 ? 0.1 : 0.01;
            // Looping while below 1 + step1 / 2 rather than 1 keeps the sample near t = 1 despite
            // rounding in the accumulated t.
            var step = 1 + step1 / 2;
            while (t < step)
            {
                resPoints.Add(EvaluateBezierPoint(t, center, control1, control2, end));
                t += step1;
            }

            // The next segment starts here, and its t = 0 sample repeats the previous segment's
            // last point.
            center = end;
        }

        return resPoints.ToArray();
    }
    internal static Point[] FlattenFigure(Figure shape)
    {
        List<Point> ret = null;
        var shapes = shape.Shapes;
        // Capacity is only a guess of 16 points per shape plus one; the list grows as needed.
        var list = new List<Point>((shapes.Length + 1) * 16);
        ret = list;
        foreach (var r in shapes)
        {
            ret.AddRange(FlattenShape(r));
        }

        return ret.ToArray();
    }
    /// <summary>
    /// Picks the shape by its runtime type, and any other shape type yields an empty array.
    /// </summary>
    internal static Point[] FlattenShape(Shape shape)
    {
        BezierShape bsh = default;
        PolygonShape psh = default;
        RectangleShape rsh = default;
        if (shape is BezierShape bsh1)
        {
            bsh = bsh1;
            if (bsh != null)
            {
                return GeometryConverter.RoundToPoints(FlattenBezier(bsh.Points), 0);
            }
        }

        if (shape is PolygonShape psh1)
        {
            psh = psh1;
            if (psh != null)
            {
                return GeometryConverter.RoundToPoints(psh.Points, 0);
            }
        }

        if (shape is RectangleShape rsh1)
        {
            rsh = rsh1;
            if (rsh != null)
            {
                // Rectangle corners go clockwise from left-top in screen coordinates.
                return GeometryConverter.RoundToPoints(new[] { rsh.LeftTop, rsh.RightTop, rsh.RightBottom, rsh.LeftBottom }, 0);
            }
        }

        return new Point[0];
    }
    private static double GetDistance(PointF p1, PointF p2)
    {
        double yDist = default;
        double xDist = p2.X - p1.X;
        yDist = p2.Y - p1.Y;
        var distance = Math.Sqrt((xDist * xDist) + (yDist * yDist));

        return distance;
    }
    /// <summary>
    /// Character sets with no case here throw ArgumentOutOfRangeException.
    /// </summary>
    internal static Encoding GetEncoding(WmfCharacterSet charSet)
    {
        switch (charSet)
        {
            case WmfCharacterSet.Symbol:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312959998));
            case WmfCharacterSet.Default:
            // Default and Ansi map to code page 1252, Western Latin 1.
            case WmfCharacterSet.Ansi:
                return EncodingHelper.GetEncodingByCodePage(1252);
            case WmfCharacterSet.Mac:
                return EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312958988));
            // The rest map to the Windows or OEM code page of their script, such as Russian to
            // 1251 Cyrillic and Oem to 437.
            case WmfCharacterSet.Shiftjis:
                return EncodingHelper.GetEncodingByCodePage(932);
            case WmfCharacterSet.Hangul:
                return EncodingHelper.GetEncodingByCodePage(949);
            case WmfCharacterSet.Johab:
                return EncodingHelper.GetEncodingByCodePage(1361);
            case WmfCharacterSet.Gb2312:
                return EncodingHelper.GetEncodingByCodePage(936);
            case WmfCharacterSet.Chinesebig5:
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
            case WmfCharacterSet.Thai:
                return EncodingHelper.GetEncodingByCodePage(874);
            case WmfCharacterSet.Easteurope:
                return EncodingHelper.GetEncodingByCodePage(1250);
            case WmfCharacterSet.Oem:
                return EncodingHelper.GetEncodingByCodePage(437);
        }

        throw new ArgumentOutOfRangeException(nameof(charSet), charSet, null);
    }
}
