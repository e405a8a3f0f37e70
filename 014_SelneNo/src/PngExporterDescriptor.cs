/*
 * Describes the PNG exporter. Constructing it registers PngOptions under a decoded name for the
 * Png format and adds default Png options with truecolor plus alpha. CanExport accepts only a
 * PngOptions instance with a non-null image, and CreateInstance returns a new PngFormatHandler on
 * each call.
 */
using SelneNo.FileFormats.Png;

internal sealed class PngExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor
{
    internal PngExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312491327), new SelneNo.ImageOptions.PngOptions(),
            SelneNo.FileFormat.Png);
        ImageOptionsRegistry.TryAddFormatOptions(SelneNo.FileFormat.Png, new SelneNo.ImageOptions.PngOptions()
        {
            ColorType = PngColorType.TruecolorWithAlpha
        });
    }

    public SelneNo.FileFormat SupportedFormat => SelneNo.FileFormat.Png;

    public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        switch (options)
        {
            case SelneNo.ImageOptions.PngOptions _:
                return image != null;
            default:
                return false;
        }
    }

    public SelneNo.IImageExporter CreateInstance() => new PngFormatHandler();
}
