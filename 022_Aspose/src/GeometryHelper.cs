using System;
using PointF = Aspose.PSD.PointF;

/// <summary>
/// Geometry helpers for sampling points relative to a rotated, scaled center.
/// </summary>
internal static class GeometryHelper
{
    /// <summary>
    /// Calculates the weight of a sample point projected on the rotated direction, clamped to the unit range and scaled.
    /// </summary>
    /// <param name="original">The X-coordinate of the sample.</param>
    /// <param name="rotated">The Y-coordinate of the sample.</param>
    /// <param name="width">Image source width.</param>
    /// <param name="height">Image source height.</param>
    /// <param name="offset">The relative offset of the center.</param>
    /// <param name="offsetAbs">The absolute offset of the center.</param>
    /// <param name="angle">The angle in degrees.</param>
    /// <param name="length">The percentage of the extent.</param>
    /// <param name="granularity">The scale of the result.</param>
    /// <returns>The scaled weight.</returns>
    internal static double ScaledSampleWeight(double original, double rotated, int width, int height, PointF offset, PointF offsetAbs, double angle, double length, double granularity)
    {
        // The rotated sample position, direction and scale come from one helper so the projection
        // and its normaliser stay consistent.
        double x0, y0, vx, vy, c;
        ComputeRotatedOrigin(original, rotated, width, height, offsetAbs, angle, length, out x0, out y0, out vx, out vy, out c);

        var centerX = width / 2d + offset.X;
        var centerY = height / 2d + offset.Y;

        // Projects the sample, relative to the shifted center, onto the rotated direction.
        var dot = (x0 - centerX) * vx + (y0 - centerY) * vy;
        // Maps the projection from [-c, c] to [0, 1]; for example dot 0 gives 0.5 and dot equal to
        // c gives 1, and anything beyond is clamped.
        var t = ColorMath.ClampUnit(0.5 + dot / (2 * c));
        return t * granularity;
    }

    /// <summary>
    /// Converts a value into units of the distance between the center and the scaled offset.
    /// </summary>
    /// <param name="angle">The value to convert.</param>
    /// <param name="width">Image source width.</param>
    /// <param name="height">Image source height.</param>
    /// <param name="offset">The absolute offset of the center.</param>
    /// <param name="length">The percentage of the extent.</param>
    /// <param name="granularity">The scale of the result.</param>
    /// <returns>The converted value.</returns>
    internal static double ToDeviceUnits(double angle, int width, int height, PointF offset, double length, double granularity)
    {
        double x0, y0, c;
        // Only the length of the rounded offset is used here; the offset coordinates themselves
        // are discarded.
        ComputeScaledOffset(width, height, offset, length, out x0, out y0, out c);
        // Expresses the value in multiples of the offset length; for example 30 with a length of
        // 15 and granularity 2 gives 4.
        return angle / c * granularity;
    }

    /// <summary>
    /// Calculates the projected distance of a point from the center.
    /// </summary>
    /// <param name="original">The X-coordinate of the sample.</param>
    /// <param name="rotated">The Y-coordinate of the sample.</param>
    /// <param name="width">Image source width.</param>
    /// <param name="height">Image source height.</param>
    /// <param name="offset">The relative offset of the center.</param>
    /// <param name="offsetAbs">The absolute offset of the center.</param>
    /// <param name="angle">The percentage of the extent.</param>
    /// <param name="semiminor">The scale of the result.</param>
    /// <returns>The scaled distance.</returns>
    internal static double SampleCoverageDistance(double original, double rotated, int width, int height, PointF offset, PointF offsetAbs, double angle, double semiminor)
    {
        double vx, vy, c;
        // Below 100 percent the scale is the squared offset length, otherwise the true distance
        // times the rounded length, so the divisor differs by branch.
        ComputeOffsetAndScale(width, height, offsetAbs, angle, out vx, out vy, out c);

        var centerX = width / 2d + offset.X;
        var centerY = height / 2d + offset.Y;
        // Absolute value makes points on either side of the center give the same distance.
        var distance = Math.Abs((original - centerX) * vx + (rotated - centerY) * vy);
        return distance / c * semiminor;
    }

    /// <summary>
    /// Calculates the Manhattan distance of a point from the center in the rotated coordinate system.
    /// </summary>
    /// <param name="x">X-coordinate.</param>
    /// <param name="y">Y-coordinate.</param>
    /// <param name="width">Image source width.</param>
    /// <param name="height">Image source height.</param>
    /// <param name="offset">The relative offset of the center.</param>
    /// <param name="offsetAbs">The absolute offset of the center.</param>
    /// <param name="angle">The percentage of the extent.</param>
    /// <param name="semiminor">The scale of the result.</param>
    /// <returns>The scaled distance.</returns>
    internal static double SampleManhattanDistance(double x, double y, int width, int height, PointF offset, PointF offsetAbs, double angle, double semiminor)
    {
        double x0, y0, len;
        ComputeAdjustedOffset(width, height, offsetAbs, angle, out x0, out y0, out len);
        // Odd dimensions shift the sample by half a pixel so it lands on the pixel center.
        var pointX = x + (width & 1) * 0.5;
        var pointY = y + (height & 1) * 0.5;
        var offsetX = width / 2d + offset.X;
        var offsetY = height / 2d + offset.Y;
        var distance1 = pointX - offsetX;
        var distance2 = pointY - offsetY;

        // Dividing by the squared length both normalises the direction and scales into offset
        // units.
        var distanceSemimajor = Math.Max(double.Epsilon, x0 * x0 + y0 * y0);
        var dot = distance1 * x0 + distance2 * y0;
        var cross = -distance1 * y0 + distance2 * x0;
        // Sum of absolute projections along and across the direction gives a diamond-shaped
        // falloff.
        var distance = (Math.Abs(dot) + Math.Abs(cross)) / distanceSemimajor;
        return distance * semiminor;
    }

    /// <summary>
    /// Calculates the rounded offset of the center scaled by a percentage.
    /// </summary>
    /// <param name="width">Image source width.</param>
    /// <param name="height">Image source height.</param>
    /// <param name="centerAbs">The absolute offset of the center.</param>
    /// <param name="semiminor">The percentage.</param>
    /// <param name="x0">The initial X-coordinate.</param>
    /// <param name="y0">The initial Y-coordinate.</param>
    /// <param name="c">The Euclidean length of (x0, y0).</param>
    private static void ComputeScaledOffset(int width, int height, PointF centerAbs, double semiminor, out double x0, out double y0, out double c)
    {
        double vx;

        var centerX = width / 2d;
        var centerY = height / 2d;

        // The percentage becomes a factor; 50 gives 0.5.
        var factor = semiminor / 100;

        var x = (centerAbs.X - centerX) * factor;
        var y = (centerAbs.Y - centerY) * factor;

        // Below 100 percent both axes round toward zero; at or above it only X rounds away from
        // zero while Y still rounds toward zero.
        if (semiminor < 100)
        {
            x0 = Math.Sign(x) * Math.Floor(Math.Abs(x));
            y0 = Math.Sign(y) * Math.Floor(Math.Abs(y));
        }
        else
        {
            x0 = Math.Sign(x) * Math.Ceiling(Math.Abs(x));
            y0 = Math.Sign(y) * Math.Floor(Math.Abs(y));
        }

        // Falls back to the unrounded offset when rounding collapses it to zero, so the length is
        // never zero.
        NormalizeOffset(x, y, ref x0, ref y0, out vx);

        c = vx;
    }

    /// <summary>
    /// Calculates the rounded offset of the center scaled by a percentage, adjusted for the parity of the width.
    /// </summary>
    /// <param name="width">Image source width.</param>
    /// <param name="height">Image source height.</param>
    /// <param name="centerAbs">The absolute offset of the center.</param>
    /// <param name="semiminor">The percentage.</param>
    /// <param name="x0">The initial X-coordinate.</param>
    /// <param name="y0">The initial Y-coordinate.</param>
    /// <param name="vy">The Euclidean length of (x0, y0).</param>
    private static void ComputeAdjustedOffset(int width, int height, PointF centerAbs, double semiminor, out double x0, out double y0, out double vy)
    {
        double vx, vx3;
        var centerX = width / 2d;
        var centerY = height / 2d;

        vx3 = semiminor / 100;

        var x = (centerAbs.X - centerX) * vx3;
        var y = (centerAbs.Y - centerY) * vx3;

        // X rounds toward zero below 100 percent and away from zero otherwise.
        x0 = semiminor < 100 ? Math.Sign(x) * Math.Floor(Math.Abs(x)) : Math.Sign(x) * Math.Ceiling(Math.Abs(x));
        var isWidthEven = width % 2 == 0;
        // Y rounds up only at or above 100 percent with an even width.
        var yc = semiminor >= 100 && isWidthEven != false
            ? Math.Ceiling(Math.Abs(y))
            : Math.Floor(Math.Abs(y));
        // When the scaled width rounds to an odd number, Y is pulled one step toward zero, but
        // never below zero.
        var yr = (int)Math.Round(width * vx3);
        if (yr % 2 != 0 && yc >= 1)
        {
            yc--;
        }

        y0 = Math.Sign(y) * yc;
        NormalizeOffset(x, y, ref x0, ref y0, out vx);

        vy = vx;
    }

    /// <summary>
    /// Calculates the offset of the center and the scale used for projections.
    /// </summary>
    /// <param name="width">Image source width.</param>
    /// <param name="height">Image source height.</param>
    /// <param name="centerAbs">The absolute offset of the center.</param>
    /// <param name="semiminor">The percentage.</param>
    /// <param name="x0">The X-coordinate of the offset.</param>
    /// <param name="y0">The Y-coordinate of the offset.</param>
    /// <param name="c">The scale.</param>
    private static void ComputeOffsetAndScale(int width, int height, PointF centerAbs, double semiminor, out double x0, out double y0, out double c)
    {
        if (semiminor < 100)
        {
            // Only the rounded offset is kept here; its length output is ignored and the scale is
            // recomputed as a squared length.
            ComputeScaledOffset(width, height, centerAbs, semiminor, out x0, out y0, out double len);
            c = Math.Max(double.Epsilon, x0 * x0 + y0 * y0);
            return;
        }

        // At or above 100 percent the unrounded offset is returned and the rounded offset only
        // contributes its length to the scale.
        x0 = centerAbs.X - width / 2d;
        y0 = centerAbs.Y - height / 2d;
        ComputeScaledOffset(width, height, centerAbs, semiminor, out double xs, out double ys, out double vx);
        var dist = Math.Sqrt(x0 * x0 + y0 * y0);
        c = dist * vx;
    }

    /// <summary>
    /// Calculates the sample coordinates, the rotated direction and the scale used for projections.
    /// </summary>
    /// <param name="width">The X-coordinate of the sample.</param>
    /// <param name="height">The Y-coordinate of the sample.</param>
    /// <param name="sourceWidth">Image source width.</param>
    /// <param name="sourceHeight">Image source height.</param>
    /// <param name="centerAbs">The absolute offset of the center.</param>
    /// <param name="angle">The angle in degrees.</param>
    /// <param name="semiminor">The percentage.</param>
    /// <param name="x0">The X-coordinate of the sample.</param>
    /// <param name="y0">The Y-coordinate of the sample.</param>
    /// <param name="vx">The X-component of the direction.</param>
    /// <param name="vy">The Y-component of the direction.</param>
    /// <param name="c">The scale.</param>
    private static void ComputeRotatedOrigin(double width, double height, int sourceWidth, int sourceHeight, PointF centerAbs, double angle, double semiminor, out double x0, out double y0, out double vx, out double vy, out double c)
    {
        // When both dimensions are odd the angle is ignored and the direction comes from the
        // center offset instead.
        if (sourceWidth % 2 != 0 && sourceHeight % 2 != 0)
        {
            x0 = width + 0.5;
            y0 = height + 0.5;
            ComputeOffsetAndScale(sourceWidth, sourceHeight, centerAbs, semiminor, out vx, out vy, out c);
            return;
        }

        double cosRad, sinRad;

        var radiusRatio = angle * (Math.PI / 180);
        cosRad = Math.Cos(radiusRatio);
        // Sine is negated so positive angles turn counterclockwise in a Y-down image.
        sinRad = -Math.Sin(radiusRatio);

        // Half extents are at least 0.5 so one-pixel images still give a non-zero reach.
        var ex = Math.Max(0.5, (sourceWidth - 1) / 2.0);
        var ey = Math.Max(0.5, (sourceHeight - 1) / 2.0);

        // Distance to reach horizontal and vertical edges at rotated direction
        var toHorizontal = Math.Abs(cosRad) > 1e-9 ? ex / Math.Abs(cosRad) : double.PositiveInfinity;
        // A direction parallel to an axis never reaches the other edge, so that distance is
        // treated as infinite.
        var toVertical = Math.Abs(sinRad) > 1e-9 ? ey / Math.Abs(sinRad) : double.PositiveInfinity;

        // The nearer edge limits the reach, then the percentage scales it.
        var maximumV = Math.Min(toHorizontal, toVertical) * semiminor / 100;

        var x0Initial = cosRad * maximumV;
        var y0Initial = sinRad * maximumV;

        // The dominant axis is rounded to nearest while the minor axis is truncated toward zero;
        // the small epsilon makes exact .5 values round down.
        if (Math.Abs(x0Initial) >= Math.Abs(y0Initial))
        {
            vx = Math.Sign(x0Initial) * Math.Floor(Math.Abs(x0Initial) + 0.5 - 1e-9);
            vy = Math.Sign(y0Initial) * Math.Floor(Math.Abs(y0Initial));
        }
        else
        {
            vx = Math.Sign(x0Initial) * Math.Floor(Math.Abs(x0Initial));
            vy = Math.Sign(y0Initial) * Math.Floor(Math.Abs(y0Initial) + 0.5 - 1e-9);
        }

        NormalizeOffset(x0Initial, y0Initial, ref vx, ref vy, out var dist);

        var relativeC = dist;
        // At exactly 100 percent the scale is enlarged by the L1 to L2 ratio of the rounded
        // vector.
        if (Math.Abs(semiminor - 100) <= 1e-9)
        {
            relativeC += (Math.Abs(vx) + Math.Abs(vy)) / dist;
        }

        c = dist * relativeC;

        // Odd dimensions move the sample to the pixel center, matching the odd-size branch.
        x0 = width + (sourceWidth & 1) * 0.5;
        y0 = height + (sourceHeight & 1) * 0.5;
    }

    /// <summary>
    /// Calculates the length of (x0, y0), falling back to the initial coordinates when it is zero.
    /// </summary>
    /// <param name="x0Initial">The initial X-coordinate.</param>
    /// <param name="y0Initial">The initial Y-coordinate.</param>
    /// <param name="x0">The x0 coordinate.</param>
    /// <param name="y0">The y0 coordinate.</param>
    /// <param name="d">The length.</param>
    private static void NormalizeOffset(double x0Initial, double y0Initial, ref double x0, ref double y0, out double d)
    {
        d = Math.Sqrt(x0 * x0 + y0 * y0);
        // A zero rounded vector is replaced by the unrounded one; if that is zero too, the length
        // is still at least double.Epsilon.
        if (d <= double.Epsilon)
        {
            x0 = x0Initial;
            y0 = y0Initial;

            // Ensure a non-zero divisor for downstream calculations
            d = Math.Max(double.Epsilon, Math.Sqrt(x0 * x0 + y0 * y0));
        }
    }
}
