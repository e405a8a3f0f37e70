/*
 * Darkens a color by scaling red, green and blue to 60 percent with truncation, keeping alpha, so
 * 200 becomes 120.
 */
using System.Drawing;

internal sealed class DarkColorFilter : ColorTransform
{
    public override Color Transform(Color color)
    {
        int r = (int)(color.R * 0.6);
        int g = (int)(color.G * 0.6);
        int b = (int)(color.B * 0.6);
        return Color.FromArgb(color.A, r, g, b);
    }
}
