/// <summary>
/// Hue blend: a nonzero source pixel gets the backdrop's chroma as saturation and the backdrop's
/// luminance, then the base blender mixes it with opacity. A zero source leaves the backdrop
/// unchanged, and channels use ComposeAlpha.
/// </summary>
internal sealed class HueBlendMode : AlphaBlender
{
    public HueBlendMode() : base(BlendMode.Hue)
    {
    }

    public override byte BlendChannel(byte backdrop, byte source, byte opacity, byte backdropAlpha, byte sourceAlpha)
    {
        return ComposeAlpha(backdrop, source, backdropAlpha, sourceAlpha, opacity);
    }

    public override int BlendPixel(int backdrop, int source, byte opacity)
    {
        if (source != 0)
        {
            float luminance = ColorMath2.GetLuminance(backdrop);
            byte chroma = ColorMath2.GetChroma(backdrop);
            int blended = ColorMath2.SetLuminance(ColorMath2.SetSaturation(source, chroma), luminance);
            return base.BlendPixel(backdrop, blended, opacity);
        }

        return backdrop;
    }
}
