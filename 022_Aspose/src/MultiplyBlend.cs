/// <summary>
/// Blend function fixed to the Multiply blend mode through its base constructor.
/// </summary>
internal sealed class MultiplyBlend : BlendFunction
{
    public MultiplyBlend()
        : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Multiply)
    {
    }
}
