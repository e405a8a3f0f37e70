/*
 * Scales a value by a factor that depends on a rotation angle in degrees and a rectangle's
 * proportions. ScaleForRotation multiplies by the factor and UnscaleForRotation divides by it, so
 * each undoes the other.
 */
using System;
using Aspose.PSD;

internal static class PixelScaling
{
    public static double ScaleForRotation(double pixelSize, double angle, Size rotateSize)
    {
        double scale = GetRotationScale(rotateSize.Width, rotateSize.Height, angle);
        // A factor of zero, returned for a non-positive width or height, leaves the value
        // unchanged instead of zeroing it or dividing by zero.
        if (scale != 0.0)
        {
            return pixelSize * scale;
        }
        return pixelSize;
    }

    public static double UnscaleForRotation(double xDelta, double angle, Size rotateSize)
    {
        double scale = GetRotationScale(rotateSize.Width, rotateSize.Height, angle);
        if (scale != 0.0)
        {
            return xDelta / scale;
        }
        return xDelta;
    }

    /// <summary>
    /// The factor is the larger of |cos| times the shorter side over the width and |sin| times the
    /// shorter side over the height. For 200 by 100 at 0 degrees: 1·100/200 = 0.5 against 0, giving
    /// 0.5; at 90 degrees it is 1.
    /// </summary>
    private static double GetRotationScale(double width, double height, double angle)
    {
        if (width <= 0.0 || height <= 0.0)
        {
            return 0.0;
        }
        double radians = angle * Math.PI / 180.0;
        double cos = Math.Abs(Math.Cos(radians));
        double sin = Math.Abs(Math.Sin(radians));
        double minSide = Math.Min(width, height);
        double widthScale = cos * minSide / width;
        double heightScale = sin * minSide / height;
        return Math.Max(widthScale, heightScale);
    }
}
