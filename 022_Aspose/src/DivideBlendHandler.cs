/*
 * Creates a blend function fixed to BlendMode.Divide and adds no behavior.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class DivideBlendHandler : BlendFunction
{
    public DivideBlendHandler()
        : base(BlendMode.Divide)
    {
    }
}
