using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// LinearLight
/// </summary>
internal sealed class LinearLightBlendLayer : BlendFunction
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LinearLightBlendLayer"/> class.
    /// </summary>
    public LinearLightBlendLayer()
        : base(BlendMode.LinearLight)
    {
    }
}
