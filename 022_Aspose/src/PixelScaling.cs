using System;
using Aspose.PSD;

/// <summary>
/// Converts pixel sizes between unrotated and rotated drawing of a box with the given size.
/// </summary>
internal static class PixelScaling
{
    public static double ScaleForRotation(double pixelSize, double angle, Size rotateSize)
    {
        double num = GetRotationScale(rotateSize.Width, rotateSize.Height, angle);
        // A zero scale means the box was degenerate, so the size passes through unscaled rather
        // than collapsing to zero.
        if (num != 0.0)
        {
            return pixelSize * num;
        }
        return pixelSize;
    }

    public static double UnscaleForRotation(double xDelta, double angle, Size rotateSize)
    {
        double num = GetRotationScale(rotateSize.Width, rotateSize.Height, angle);
        // Dividing by a zero scale would give infinity, so the delta is returned as is.
        if (num != 0.0)
        {
            return xDelta / num;
        }
        return xDelta;
    }

    /// <summary>
    /// Returns 0 for a non-positive width or height, and callers then leave the value unchanged.
    /// Example: a 200x100 box at 90 degrees gives cos 0, sin 1, min 100, so max(0, 100/100) = 1.
    /// </summary>
    private static double GetRotationScale(double width, double height, double angle)
    {
        if (width <= 0.0 || height <= 0.0)
        {
            return 0.0;
        }
        double num = angle * Math.PI / 180.0;
        double num2 = Math.Abs(Math.Cos(num));
        double num3 = Math.Abs(Math.Sin(num));
        double num4 = Math.Min(width, height);
        double a = num2 * num4 / width;
        double a2 = num3 * num4 / height;
        return Math.Max(a, a2);
    }
}
