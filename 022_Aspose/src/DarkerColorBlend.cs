/*
 * Implements a darker-color blend. BlendPixel keeps color a whole unless color b has lower
 * luminance, in which case the base class blends the two.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class DarkerColorBlend : BlendModeBase
{
    public DarkerColorBlend()
        : base(BlendMode.DarkerColor)
    {
    }

    public override byte BlendBytes(byte a, byte b, byte c, byte d, byte e)
    {
        return jsb(a, b, d, e, c);
    }

    public override int BlendPixel(int a, int b, byte c)
    {
        float d = ColorMath2.LuminanceFromArgb(a);
        float e = ColorMath2.LuminanceFromArgb(b);
        // Equal luminance keeps a.
        if (e < d)
        {
            return base.BlendPixel(a, b, c);
        }
        return a;
    }
}
