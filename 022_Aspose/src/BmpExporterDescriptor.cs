/*
 * Describes the BMP exporter. It accepts BmpOptions for any raster image, or for a non-null SVG or
 * AI image, and returns a new exporter instance on each call.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

// ReSharper disable once CheckNamespace
internal sealed class BmpExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat => FileFormat.Bmp;

    public bool CanExport(Image a, ImageOptionsBase b)
    {
        return b is BmpOptions && (a is RasterImage || a != null && (a.FileFormat == FileFormat.Svg || a.FileFormat == FileFormat.Ai));
    }

    public IImageExporter CreateInstance()
    {
        return new TiffFramePlaceholder();
    }
}
