/*
 * Blend function whose only behavior is passing BlendMode.Difference to its base constructor.
 */
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class DifferenceBlendMode : BlendFunction
{
    public DifferenceBlendMode()
        : base(BlendMode.Difference)
    {

    }
}
