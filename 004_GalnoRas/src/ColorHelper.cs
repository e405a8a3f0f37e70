/*
 * Wraps System.Drawing.Color conversions; ToOpaque keeps R, G and B but sets alpha to 255, and
 * Copy returns the struct value unchanged.
 */
using System.Drawing;

[Metadata("Manual porting by design.")]
internal static class ColorHelper
{
    internal static Color ToOpaque(Color obj)
    {
        return Color.FromArgb(255, obj.R, obj.G, obj.B);
    }

    internal static Color Copy(Color obj)
    {
        return obj;
    }

    internal static Color FromArgb(int argb)
    {
        return Color.FromArgb(argb);
    }

    internal static int ToArgb(Color iColor)
    {
        return iColor.ToArgb();
    }
}
