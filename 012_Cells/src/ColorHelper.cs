/*
 * Static wrappers that read System.Drawing.Color members: the transparent color, name, emptiness,
 * ARGB channel bytes and equality.
 */
using System.Drawing;

internal sealed class ColorHelper
{
    internal static Color TransparentColor()
    {
        return Color.Transparent;
    }

    internal static string ColorName(Color color)
    {
        return color.Name;
    }

    internal static bool IsEmptyColor(Color color)
    {
        return color.IsEmpty;
    }

    internal static byte RedChannel(Color color)
    {
        return color.R;
    }

    internal static byte GreenChannel(Color color)
    {
        return color.G;
    }

    internal static byte BlueChannel(Color color)
    {
        return color.B;
    }

    internal static byte AlphaChannel(Color color)
    {
        return color.A;
    }

    /// <summary>
    /// Color == also compares name and known-color state, so Color.Red differs from
    /// Color.FromArgb(255, 0, 0) even though their ARGB values match.
    /// </summary>
    internal static bool ColorsEqual(Color first, Color second)
    {
        return first == second;
    }
}
