using Aspose.PSD.FileFormats.Core;
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Implements the 'HardMix' blend mode <see href="https://www.w3.org/TR/compositing-1/#blendinghardmix"/>.
/// </summary>
internal sealed class HardMixBlendLayer : BlendFunction
{
    /// <summary>
    /// Initializes a new instance of the <see cref="HardMixBlendLayer"/> class.
    /// </summary>
    public HardMixBlendLayer() : base(BlendMode.HardMix)
    {
    }
}
