using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// HardLight
/// </summary>
internal sealed class HardLightBlendLayer : BlendFunction
{
    /// <summary>
    /// Initializes a new instance of the <see cref="HardLightBlendLayer"/> class.
    /// </summary>
    public HardLightBlendLayer()
        : base(BlendMode.HardLight)
    { }
}
