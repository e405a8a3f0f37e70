/*
 * Export provider that accepts only PageImage instances. It reports the formats of a freshly built
 * FormatRegistry and returns a new ExportHandler on each Export2 call, whatever the options. It
 * lists no product editions.
 */
using System;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class CadExporterProvider : IImageExporter3, ISegmentProvider
{
    public FileFormat[] GetSupportedFormats()
    {
        return new FormatRegistry().GetSupportedFormats();
    }

    public bool CanExport2(
        Image image, 
        ImageOptionsBase options)
    {
        return image is PageImage;
    }

    public IImageExporter Export2(
        Image image, 
        ImageOptionsBase options)
    {
        ExportHandler handler = new ExportHandler();
        return handler;
    }

    public ProductEdition[] GetSegments()
    {
        return Array.Empty<ProductEdition>();
    }
}
