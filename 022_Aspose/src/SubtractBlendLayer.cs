/*
 * Blend function set to BlendMode.Subtract through its base constructor.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class SubtractBlendLayer : BlendFunction
{
    public SubtractBlendLayer() : base(BlendMode.Subtract)
    {
    }
}
