/// <summary>
/// Blend function fixed to the Hue blend mode through its base constructor.
/// </summary>
internal sealed class HueBlend : BlendFunction
{
    public HueBlend()
        : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Hue)
    {
    }
}
