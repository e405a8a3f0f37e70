/*
 * Blend function fixed to soft light by passing BlendMode.SoftLight to its base.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class SoftLightBlend : BlendFunction
{
    public SoftLightBlend()
        : base(BlendMode.SoftLight)
    {
    }
}
