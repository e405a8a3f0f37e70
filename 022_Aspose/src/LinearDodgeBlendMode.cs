/*
 * Blend function fixed to the LinearDodge mode, which is passed to the base constructor.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class LinearDodgeBlendMode : BlendFunction
{
    public LinearDodgeBlendMode() : base(BlendMode.LinearDodge)
    {
    }
}
