/*
 * Computes axis-aligned RectangleF bounds for several kinds of geometry source. Most methods
 * either return a rectangle the source already holds (through zUEiFd) or pass an array to one of
 * two PointsBounds overloads. The overload is picked by the array's element type: points or
 * rectangles. Cubic Beziers are handled exactly, by finding where the curve's derivative is zero.
 */
using System;
using System.Collections.Generic;
using Aspose.Drawing;

internal static class GeometryBounds
{
    #region bounds

    /// <summary>
    /// X and width come from points 0 and 1, but Y and height come from points 0 and 2. For example
    /// (1,2), (5,_), (_,9) gives (1,2,4,7). The result is not normalized, so the width is negative
    /// if point 1 lies left of point 0.
    /// </summary>
    public static RectangleF BoundsFromThreePoints(PathPointSource source)
    {
        var start = source.nuy()[0].wUEiFd();
        var end = source.nuy()[1].wUEiFd();
        var size = source.nuy()[2].wUEiFd();

        return new RectangleF(start.X, start.Y, end.X - start.X, size.Y - start.Y);
    }

    public static RectangleF BoundsOfSource(RectangleSourceHolder p)
    {
        return p.nfh().zUEiFd();
    }

    public static RectangleF BezierCurveBounds(BezierCurveSource p)
    {
        // Any count other than four falls back to the box around the control points, which can be
        // larger than the curve itself.
        if (p.jax() != 4)
        {
            return GeometryBounds.PointsBounds(p.jay());
        }
        var start = p.jay()[0].wUEiFd();
        var start_x = start.X;
        start = p.jay()[0].wUEiFd();
        var start_y = start.Y;

        var c1 = p.jay()[1].wUEiFd();
        var control1_x = c1.X;
        var control1_y = c1.Y;

        var c2 = p.jay()[2].wUEiFd();
        var control2_x = c2.X;
        var control2_y = c2.Y;

        var end = p.jay()[3].wUEiFd();
        var end_x = end.X;
        var end_y = end.Y;

        // Collects the curve parameters t, strictly inside (0,1), where dx/dt or dy/dt is zero;
        // these are where the curve reaches its extremes.
        var d_cache = new List<float>();

        for (var dimension = 0; dimension < 2; dimension++)
        {
            float d_coefficient, d_extrem_1, d_extrem_2;
            if (dimension == 0)
            {
                // Dropping the common factor, B'(t) = a t^2 + b t + c with b = 6(P0-2P1+P2) here,
                // a = 3(-P0+3P1-3P2+P3) and c = 3(P1-P0).
                d_coefficient =
                    6 * start_x - 12 * control1_x + 6 * control2_x;
                d_extrem_1 =
                    -3 * start_x + 9 * control1_x - 9 * control2_x + 3 * end_x;
                d_extrem_2 =
                    3 * control1_x - 3 * start_x;
            }
            else
            {
                d_coefficient =
                    6 * start_y - 12 * control1_y + 6 * control2_y;
                d_extrem_1 =
                    -3 * start_y + 9 * control1_y - 9 * control2_y + 3 * end_y;
                d_extrem_2 =
                    3 * control1_y - 3 * start_y;
            }

            // When a is zero the derivative is linear, giving t = -c/b. Evenly spaced points such
            // as 0,1,2,3 make both a and b zero, so no root is added.
            if (Math.Abs(d_extrem_1) < 1e-12)
            {
                if (Math.Abs(d_coefficient) >= 1e-12)
                {
                    var d = -d_extrem_2 / d_coefficient;
                    if (0 < d && d < 1)
                    {
                        d_cache.Add(d);
                    }
                }

                continue;
            }

            {
                // Math.Sqrt of a negative D gives NaN, but dd is only used under the D >= 0 check.
                // A zero D adds the same root twice, which does not affect the min/max.
                var D = d_coefficient * d_coefficient - 4f * d_extrem_2 * d_extrem_1;
                var dd = (float)Math.Sqrt(D);

                if (D >= 0f)
                {
                    var d = (-d_coefficient + dd) / (2 * d_extrem_1);
                    if (0 < d && d < 1)
                    {
                        d_cache.Add(d);
                    }

                    d = (-d_coefficient - dd) / (2 * d_extrem_1);
                    if (0 < d && d < 1)
                    {
                        d_cache.Add(d);
                    }
                }
            }
        }

        var d_count = d_cache.Count;
        var extremepoints = new List<PointF>();
        // Evaluates the cubic in Bernstein form at each stored t, walking the list backwards; the
        // order does not matter for the bounds.
        while (d_count-- != 0)
        {
            var d1 = d_cache[d_count];
            var mt1 = 1 - d1;
            var x = mt1 * mt1 * mt1 * start_x + 3 * mt1 * mt1 * d1 * control1_x + 3 * mt1 * d1 * d1 * control2_x + d1 * d1 * d1 * end_x;
            var y = mt1 * mt1 * mt1 * start_y + 3 * mt1 * mt1 * d1 * control1_y + 3 * mt1 * d1 * d1 * control2_y + d1 * d1 * d1 * end_y;
            extremepoints.Add(new PointF(x, y));
        }
        // The endpoints are always added, so the list is never empty and reading index 0 below is
        // safe.
        extremepoints.Add(new PointF(start_x, start_y));
        extremepoints.Add(new PointF(end_x, end_y));

        start = extremepoints[0];
        var minX = start.X;
        start = extremepoints[0];
        var minY = start.Y;
        start = extremepoints[0];
        var maxX = start.X;
        start = extremepoints[0];
        var maxY = start.Y;
        for (var i = 1; i < extremepoints.Count; ++i)
        {
            minX = Math.Min(minX, extremepoints[i].X);
            minY = Math.Min(minY, extremepoints[i].Y);
            maxX = Math.Max(maxX, extremepoints[i].X);
            maxY = Math.Max(maxY, extremepoints[i].Y);
        }

        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    public static RectangleF BoundsOfGroup(GroupSource p)
    {
        return GeometryBounds.PointsBounds(p.mbg());
    }

    public static RectangleF BoundsOfLayer(LayerSource p)
    {
        return GeometryBounds.PointsBounds(p.lrh());
    }

    public static RectangleF BoundsOfItem(ItemSource3 item)
    {
        return item.law().zUEiFd();
    }

    public static RectangleF BoundsOfContainer(ContainerSource p)
    {
        return GeometryBounds.PointsBounds(p.ogk());
    }

    public static RectangleF BoundsOfShape(ShapeSource p)
    {
        return p.nxy().zUEiFd();
    }

    public static RectangleF BoundsOfElement(ElementSource2 element)
    {
        return GeometryBounds.PointsBounds(element.mfm());
    }

    /// <summary>
    /// Fewer than two points, including a single point, gives RectangleF.Empty rather than a
    /// zero-size box. For example (3,1) and (0,4) give (0,1,3,3).
    /// </summary>
    public static RectangleF PointsBounds(PointSource[] points)
    {
        if (points == null || points.Length < 2)
        {
            return RectangleF.Empty;
        }

        var min = points[0].wUEiFd();
        var max = points[0].wUEiFd();

        for (var i = 1; i < points.Length; i++)
        {
            var p = points[i].wUEiFd();
            min.X = Math.Min(min.X, p.X);
            min.Y = Math.Min(min.Y, p.Y);
            max.X = Math.Max(max.X, p.X);
            max.Y = Math.Max(max.Y, p.Y);
        }

        return new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
    }

    /// <summary>
    /// Each rectangle is normalized by taking the min/max of Left/Right and Top/Bottom, so a
    /// rectangle with X=5 and Width=-2 spans 3..5. Unlike the point overload, a single element is
    /// enough.
    /// </summary>
    private static RectangleF PointsBounds(BoundsSource[] sources)
    {
        if (sources == null || sources.Length == 0)
        {
            return RectangleF.Empty;
        }

        var first = sources[0].zUEiFd();
        var min = new PointF(Math.Min(first.Left, first.Right), Math.Min(first.Top, first.Bottom));
        var max = new PointF(Math.Max(first.Left, first.Right), Math.Max(first.Top, first.Bottom));

        for (var i = 1; i < sources.Length; i++)
        {
            var rect = sources[i].zUEiFd();
            min.X = Math.Min(min.X, Math.Min(rect.Left, rect.Right));
            min.Y = Math.Min(min.Y, Math.Min(rect.Top, rect.Bottom));
            max.X = Math.Max(max.X, Math.Max(rect.Left, rect.Right));
            max.Y = Math.Max(max.Y, Math.Max(rect.Top, rect.Bottom));
        }

        return new RectangleF(min.X, min.Y, max.X - min.X, max.Y - min.Y);
    }

    #endregion
}
