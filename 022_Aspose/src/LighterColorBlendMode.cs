/*
 * Lighter Color blending: the brighter of the two whole colors wins, judged by luminance from
 * ColorMath2.
 */
using Aspose.PSD;
internal sealed class LighterColorBlendMode : BlendModeBase
{
    public LighterColorBlendMode()
        : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.LighterColor) {
    }
    public override byte BlendChannelBytes(byte backdrop, byte source, byte opacity, byte backdropAlpha, byte sourceAlpha) {
        return jsb(backdrop, source, backdropAlpha, sourceAlpha, opacity);
    }
    /// <summary>
    /// When the source luminance is at least the backdrop's, including a tie, the base blend
    /// applies with the given opacity; otherwise the backdrop is returned unchanged.
    /// </summary>
    public override int BlendChannel(int backdrop, int source, byte opacity) {
        float backdropLuminance = ColorMath2.LuminanceFromArgb(backdrop);
        float sourceLuminance = ColorMath2.LuminanceFromArgb(source);
        if (sourceLuminance >= backdropLuminance) {
            return base.BlendChannel(backdrop, source, opacity);
        }
        return backdrop;
    }
}
