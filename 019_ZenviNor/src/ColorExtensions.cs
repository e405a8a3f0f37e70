/*
 * Compares two colors by their packed ARGB integers only, so a named color and an unnamed color
 * with the same channel values count as equal.
 */
using System.Drawing;

internal static class ColorExtensions
{
    public static bool SameArgb(this Color self, Color color)
    {
        return self.ToArgb().Equals(color.ToArgb());
    }
}
