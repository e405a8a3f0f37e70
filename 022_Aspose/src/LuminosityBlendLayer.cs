using Aspose.PSD.FileFormats.Core;
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Implements the 'Luminosity' blend mode <see href="https://www.w3.org/TR/compositing-1/#blendingluminosity"/>.
/// </summary>
internal sealed class LuminosityBlendLayer : BlendFunction
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LuminosityBlendLayer"/> class.
    /// </summary>
    public LuminosityBlendLayer()
        : base(BlendMode.Luminosity)
    {
    }
}
