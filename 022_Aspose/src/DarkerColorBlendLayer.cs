/// <summary>
/// Blend function fixed to the DarkerColor mode through the base constructor.
/// </summary>
internal sealed class DarkerColorBlendLayer : BlendFunction
{
    public DarkerColorBlendLayer()
        : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.DarkerColor)
    {
    }
}
