/// <summary>
/// Blender fixed to SourceAtop mode: BlendChannel forwards to ComposeAlpha with cs moved last, and
/// BlendPixel returns color untouched for a zero alpha, else blends with an alpha ColorMath2
/// derives from color and alpha's luminance.
/// </summary>
internal sealed class AlphaBlendOperation : AlphaBlender
{
    public AlphaBlendOperation() : base(BlendMode.SourceAtop)
    {
    }

    public override byte BlendChannel(byte cr, byte cp, byte cs, byte cb, byte a)
    {
        return (byte)ComposeAlpha(cr, cp, cb, a, cs);
    }

    public override int BlendPixel(int color, int alpha, byte p)
    {
        if (alpha != 0)
        {
            float alphaNormalized = ColorMath2.GetLuminance(alpha);
            int newAlpha = ColorMath2.SetLuminance(color, alphaNormalized);
            return base.BlendPixel(color, newAlpha, p);
        }

        return color;
    }
}
