/*
 * Brightens a color by multiplying red, green and blue by 1.2, truncating each result and capping
 * it at 255, with alpha unchanged.
 */
using System;
using System.Drawing;

internal sealed class BrightColorTransform : ColorTransform
{
    public override Color Transform(Color c)
    {
        int red = Math.Min((int)(c.R * 1.2), 0xff);
        int green = Math.Min((int)(c.G * 1.2), 0xff);
        int blue = Math.Min((int)(c.B * 1.2), 0xff);
        return Color.FromArgb(c.A, red, green, blue);
    }
}
