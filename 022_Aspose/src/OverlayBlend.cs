/// <summary>
/// Blend function whose base constructor fixes it to the Overlay blend mode.
/// </summary>
internal sealed class OverlayBlend : BlendFunction
{
    public OverlayBlend() : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Overlay)
    {
    }
}
