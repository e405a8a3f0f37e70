/*
 * Computes axis-aligned bounding rectangles for several geometry records. Most overloads pull a
 * point array, rectangle array or rectangle from the record and either delegate or return it; the
 * two array helpers at the end fold minimum and maximum coordinates. The ZUf overload bounds a
 * cubic Bézier curve exactly by adding the points where each coordinate's derivative is zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal static class GeometryBounds
{
    /// <summary>
    /// Reads three points and spans the minimum and maximum of all three on each axis, so vertex
    /// order does not matter. Fewer than three points throws.
    /// </summary>
    public static RectangleF GetBounds(MetaRecord record)
    {
        PointF first = record.hwz()[0].BUEiFd();
        PointF second = record.hwz()[1].BUEiFd();
        PointF third = record.hwz()[2].BUEiFd();
        float left = Math.Min(first.X, Math.Min(second.X, third.X));
        float top = Math.Min(first.Y, Math.Min(second.Y, third.Y));
        float right = Math.Max(first.X, Math.Max(second.X, third.X));
        float bottom = Math.Max(first.Y, Math.Max(second.Y, third.Y));
        return new RectangleF(left, top, right - left, bottom - top);
    }

    public static RectangleF GetBounds(GUf shape)
    {
        return shape.iig().bUEiFd();
    }

    public static RectangleF GetBounds(ZUf curve)
    {
        // Only when ktu() is 4 are the points treated as a cubic curve; otherwise they get a plain
        // min/max bound over the points themselves.
        if (curve.ktu() != 4)
        {
            return GeometryBounds.GetBounds(curve.ktv());
        }

        // Points 0 and 3 are the ends and 1 and 2 the controls of B(t) = (1−t)³P0 + 3(1−t)²tP1 +
        // 3(1−t)t²P2 + t³P3, the same form evaluated further down.
        PointF point = curve.ktv()[0].BUEiFd();
        float startX = point.X;
        point = curve.ktv()[0].BUEiFd();
        float startY = point.Y;
        point = curve.ktv()[1].BUEiFd();
        float control1X = point.X;
        point = curve.ktv()[1].BUEiFd();
        float control1Y = point.Y;
        point = curve.ktv()[2].BUEiFd();
        float control2X = point.X;
        point = curve.ktv()[2].BUEiFd();
        float control2Y = point.Y;
        point = curve.ktv()[3].BUEiFd();
        float endX = point.X;
        point = curve.ktv()[3].BUEiFd();
        float endY = point.Y;
        List<float> roots = new List<float>();
        // For each axis, a, b and c are the coefficients of the derivative B'(t) = at² + bt + c;
        // its roots in (0, 1) are where that coordinate turns, the only places the curve can reach
        // past its endpoints.
        for (int axis = 0; axis < 2; axis++)
        {
            float b;
            float a;
            float c;
            if (axis == 0)
            {
                b = 6f * startX - 12f * control1X + 6f * control2X;
                a = -3f * startX + 9f * control1X - 9f * control2X + 3f * endX;
                c = 3f * control1X - 3f * startX;
            }
            else
            {
                b = 6f * startY - 12f * control1Y + 6f * control2Y;
                a = -3f * startY + 9f * control1Y - 9f * control2Y + 3f * endY;
                c = 3f * control1Y - 3f * startY;
            }

            // With a near zero the derivative is linear with one root −c/b: x = 0, 2, 2, 0 gives a
            // = 0, b = −12, c = 6, t = 0.5 and x(0.5) = 1.5, beyond both ends. If b is also near
            // zero, as for x = 0, 1, 2, 3, the coordinate never turns.
            if (Math.Abs(a) < 1E-12)
            {
                if (!(Math.Abs(b) < 1E-12))
                {
                    float root = (0f - c) / b;
                    // Roots at exactly 0 or 1 are skipped because the endpoints are added
                    // separately below.
                    if (0f < root && root < 1f)
                    {
                        roots.Add(root);
                    }
                }

                continue;
            }

            // A negative discriminant means no turning point; the square root is NaN then but goes
            // unused.
            float discriminant = b * b - 4f * c * a;
            float sqrtDiscriminant = (float)Math.Sqrt(discriminant);
            if (!(discriminant < 0f))
            {
                // A zero discriminant yields the same root twice: x = 0, 1, 0, 1 (a = 12, b = −12,
                // c = 3) adds t = 0.5 twice, which only repeats a point.
                float root1 = (0f - b + sqrtDiscriminant) / (2f * a);
                if (0f < root1 && root1 < 1f)
                {
                    roots.Add(root1);
                }

                float root2 = (0f - b - sqrtDiscriminant) / (2f * a);
                if (0f < root2 && root2 < 1f)
                {
                    roots.Add(root2);
                }
            }
        }

        // Roots from both axes share one list and each t is evaluated for x and y alike; every
        // such sample lies on the curve, so extra ones cannot widen the box beyond it.
        int index = roots.Count;
        List<PointF> points = new List<PointF>();
        while (index-- != 0)
        {
            float t = roots[index];
            float mt = 1f - t;
            float x = mt * mt * mt * startX + 3f * mt * mt * t * control1X + 3f * mt * t * t * control2X + t * t * t * endX;
            float y = mt * mt * mt * startY + 3f * mt * mt * t * control1Y + 3f * mt * t * t * control2Y + t * t * t * endY;
            points.Add(new PointF(x, y));
        }

        // The endpoints are always added, so points[0] exists even when no roots were found.
        points.Add(new PointF(startX, startY));
        points.Add(new PointF(endX, endY));
        point = points[0];
        float minX = point.X;
        point = points[0];
        float minY = point.Y;
        point = points[0];
        float maxX = point.X;
        point = points[0];
        float maxY = point.Y;
        for (int i = 1; i < points.Count; i++)
        {
            minX = Math.Min(minX, points[i].X);
            minY = Math.Min(minY, points[i].Y);
            maxX = Math.Max(maxX, points[i].X);
            maxY = Math.Max(maxY, points[i].Y);
        }

        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    public static RectangleF GetBounds(dUc record)
    {
        return GeometryBounds.GetBounds(record.liq());
    }

    public static RectangleF GetBounds(vUc record)
    {
        return GeometryBounds.GetBounds(record.nnv());
    }

    public static RectangleF GetBounds(ReadSession session)
    {
        return session.ngj().bUEiFd();
    }

    public static RectangleF GetBounds(bUc record)
    {
        return GeometryBounds.GetBounds(record.kzy());
    }

    public static RectangleF GetBounds(SizeInfo info)
    {
        return info.jgi().bUEiFd();
    }

    public static RectangleF GetBounds(PayloadItem item)
    {
        return GeometryBounds.GetBounds(item.njs());
    }

    public static RectangleF GetBounds(BUE[] items)
    {
        // A null array or a single point gives RectangleF.Empty rather than a zero-size box at
        // that point.
        if (items == null || items.Length < 2)
        {
            return RectangleF.Empty;
        }

        PointF min = items[0].BUEiFd();
        PointF max = items[0].BUEiFd();
        for (int i = 1; i < items.Length; i++)
        {
            PointF current = items[i].BUEiFd();
            min.X = Math.Min(min.X, current.X);
            min.Y = Math.Min(min.Y, current.Y);
            max.X = Math.Max(max.X, current.X);
            max.Y = Math.Max(max.Y, current.Y);
        }

        return new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
    }

    private static RectangleF GetBounds(ReadItem[] items)
    {
        if (items == null || items.Length == 0)
        {
            return RectangleF.Empty;
        }

        RectangleF first = items[0].bUEiFd();
        // Sides are reordered with Min and Max so a rectangle with negative width or height still
        // contributes its true extent.
        PointF min = new PointF(Math.Min(first.Left, first.Right), Math.Min(first.Top, first.Bottom));
        PointF max = new PointF(Math.Max(first.Left, first.Right), Math.Max(first.Top, first.Bottom));
        for (int i = 1; i < items.Length; i++)
        {
            RectangleF current = items[i].bUEiFd();
            min.X = Math.Min(min.X, Math.Min(current.Left, current.Right));
            min.Y = Math.Min(min.Y, Math.Min(current.Top, current.Bottom));
            max.X = Math.Max(max.X, Math.Max(current.Left, current.Right));
            max.Y = Math.Max(max.Y, Math.Max(current.Top, current.Bottom));
        }

        return new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
    }
}
