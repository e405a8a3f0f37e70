/*
 * Handles SVG export. It lists SVG as its only format, accepts only SvgOptions, and returns a new
 * SvgExporter on each call.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class SvgSaveHandler : IImageExporter3, ISegmentProvider
{
    private readonly FileFormat[] supportedFormats = new FileFormat[] { FileFormat.Svg };

    public FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }

    public bool CanExport2(Image image, ImageOptionsBase options)
    {
        return options is SvgOptions;
    }

    public IImageExporter Export2(Image image, ImageOptionsBase options)
    {
        return new SvgExporter();
    }
}
