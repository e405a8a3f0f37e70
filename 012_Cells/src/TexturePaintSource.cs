/*
 * Darkens a color by scaling red, green and blue to 80% with truncation, keeping alpha; for
 * example, 200 becomes 160.
 */
using System.Drawing;

internal sealed class TexturePaintSource : ColorTransform
{
	public override Color Transform(Color color)
	{
		int r = (int)(color.R * 0.8);
		int g = (int)(color.G * 0.8);
		int b = (int)(color.B * 0.8);
		return Color.FromArgb(color.A, r, g, b);
	}
}
