/*
 * Maps a pixel to a position along a gradient, scaled into the range 0 to maxValue. The linear
 * form projects the pixel onto a direction. The radial form combines scaled x and y terms.
 */
using System;
using Aspose.PSD;

internal static class GradientMath2
{
    internal static double LinearGradientPosition(double x, double y, int width, int height, PointF offset, PointF direction, double scale, bool reverse, double maxValue)
    {
        double centerX = width * 0.5 + offset.X;
        double centerY = height * 0.5 + offset.Y;
        double pixelX = x + 0.5;
        double pixelY = y + 0.5;
        double directionX = direction.X;
        double directionY = direction.Y;
        // Pixel centres (x + 0.5) are measured from the image centre moved by the offset.
        double projection = (pixelX - centerX) * directionX + (pixelY - centerY) * directionY;

        // The extent is the distance the direction crosses the image, limited by whichever side it
        // reaches first. A zero direction falls back to the larger side.
        double extent = double.PositiveInfinity;
        if (Math.Abs(directionX) > 1e-09)
        {
            extent = Math.Min(extent, width / Math.Abs(directionX));
        }
        if (Math.Abs(directionY) > 1e-09)
        {
            extent = Math.Min(extent, height / Math.Abs(directionY));
        }
        if (double.IsInfinity(extent))
        {
            extent = Math.Max(width, height);
        }

        double scaleFactor = Math.Max(1e-06, scale / 100d);
        double length = Math.Max(1e-06, extent * scaleFactor);
        // Example: width 100, direction (1,0), scale 100, x 99 gives projection 49.5, length 100
        // and position 0.995.
        double position = 0.5 + projection / length;
        if (reverse)
        {
            position = 1d - position;
        }
        position = ColorMath.ClampUnit(position);
        return position * maxValue;
    }

    /// <summary>
    /// Works out as x·factor.X²·width/maxValue plus the same term for y, times 100/scale. Unlike
    /// the linear form, the result is not clamped.
    /// </summary>
    internal static double RadialGradientPosition(double x, double y, PointF factor, int width, int height, double scale, bool reverse, double maxValue)
    {
        double scaledX = x * factor.X;
        double scaledY = y * factor.Y;
        scaledX *= factor.X / (1d / width * maxValue);
        scaledY *= factor.Y / (1d / height * maxValue);
        double position = scaledX + scaledY;
        position *= 100d / scale;
        if (reverse)
        {
            position = maxValue - position;
        }
        return position;
    }
}
