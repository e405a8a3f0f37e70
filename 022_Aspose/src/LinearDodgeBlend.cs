/*
 * Blends by adding source to backdrop, clamping the sum at 255, and mixing that result back with
 * the backdrop by alpha and opacity.
 */
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// The linear dodge (add) blend mode.
/// </summary>
internal sealed class LinearDodgeBlend : BlendModeBase
{
    public LinearDodgeBlend()
        : base(BlendMode.LinearDodge)
    {
    }

    public override byte Blend(byte backdrop, byte source, byte opacity, byte sourceAlpha, byte backdropAlpha)
    {
        // For example, 200 + 100 = 300 is clamped to 255 before mixing.
        int sum = backdrop + source;
        sum = sum > 255 ? 255 : sum;
        return Mix(backdrop, (byte)sum, sourceAlpha, backdropAlpha, opacity);
    }
}
