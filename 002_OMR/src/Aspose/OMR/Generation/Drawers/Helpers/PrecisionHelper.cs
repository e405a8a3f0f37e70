/*
 * Turns float layout sizes into whole pixels by rounding up, so measured text or shapes are never
 * made smaller; only FloorToInt rounds down.
 */
using System;
using System.Drawing;

namespace Aspose.OMR.Generation.Drawers.Helpers;

internal static class PrecisionHelper
{
    internal static Rectangle CeilRectangle(float x, float y, float width, float height)
    {
        return new Rectangle(CeilToInt(x), CeilToInt(y), CeilToInt(width), CeilToInt(height));
    }

    internal static Size CeilSize(float width, float height)
    {
        return new Size(CeilToInt(width), CeilToInt(height));
    }

    internal static Size CeilSize(SizeF size)
    {
        return Size.Ceiling(size);
    }

    /// <summary>
    /// Rounds up instead of truncating: 2.1 gives 3, and -2.5 gives -2.
    /// </summary>
    internal static int Int(float value)
    {
        return CeilToInt(value);
    }

    private static int CeilToInt(float value)
    {
        return (int)Math.Ceiling(value);
    }

    internal static int FloorToInt(float value)
    {
        return (int)Math.Floor(value);
    }
}
