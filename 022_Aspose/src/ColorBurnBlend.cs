/// <summary>
/// Blend function fixed to ColorBurn mode through the base constructor.
/// </summary>
internal sealed class ColorBurnBlend : BlendFunction
{
    public ColorBurnBlend() : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.ColorBurn)
    {
    }
}
