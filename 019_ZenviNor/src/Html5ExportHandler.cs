/*
 * Exposes HTML5 canvas export: it accepts only Html5Options and hands back an Html5ImageExporter.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class Html5ExportHandler : IImageExporter3, ISegmentProvider
{
    private readonly FileFormat[] supportedFormats = { FileFormat.Html5Canvas };

    [global::System.Runtime.CompilerServices.SpecialName]
    public FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }

    public bool CanExport2(Image source, ImageOptionsBase options)
    {
        return options is Html5Options;
    }

    public IImageExporter Export2(Image source, ImageOptionsBase imageOptions)
    {
        // A fresh exporter on every call; neither the source image nor the options are inspected.
        return new Html5ImageExporter();
    }
}
