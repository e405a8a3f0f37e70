/// <summary>
/// Render hands back the pixels it receives unchanged, so this filter renderer leaves image data as
/// it is.
/// </summary>
internal sealed class DisplaceFilterRenderer : SmartFilterRenderer<Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.DisplaceSmartFilter>
{
    public DisplaceFilterRenderer(Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.DisplaceSmartFilter filter) : base(filter)
    {
    }

    public override Aspose.PSD.PixelsData Render(Aspose.PSD.PixelsData pixels)
    {
        return pixels;
    }
}
