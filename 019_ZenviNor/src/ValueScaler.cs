/// <summary>
/// Color blender that, for a nonzero source, shifts the source color to the backdrop's luminance
/// before the base blend, and returns the backdrop unchanged for a zero source. Per-channel
/// blending forwards to BlendComponents with opacity moved last.
/// </summary>
internal sealed class ValueScaler : ColorBlenderBase2
{
    public override byte BlendChannel(byte source, byte backdrop, byte opacity, byte sourceAlpha, byte backdropAlpha)
    {
        return BlendComponents(source, backdrop, sourceAlpha, backdropAlpha, opacity);
    }

    public override int Blend(int backdrop, int source, byte opacity)
    {
        if (source != 0)
        {
            float luminance = ColorConversion2.Luminance(backdrop);
            int shifted = ColorConversion2.ShiftLuminance(source, luminance);
            return base.Blend(backdrop, shifted, opacity);
        }
        return backdrop;
    }
}
