/*
 * Describes the PNG exporter. CanExport accepts only PngOptions settings together with a raster
 * image or an SVG or AI image, and CreateInstance returns a new PngImageExporter on each call.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.ImageOptions;

internal sealed class PngExporterDescriptor : Aspose.PSD.IImageExporterDescriptor, Aspose.PSD.IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return Aspose.PSD.FileFormat.Png;
        }
    }

    public bool CanExport(Aspose.PSD.Image image, ImageOptionsBase settings)
    {
        // A null image yields false, since it is not a RasterImage and the null check guards the
        // FileFormat read.
        return settings is PngOptions && (image is RasterImage || image != null && (image.FileFormat == Aspose.PSD.FileFormat.Svg || image.FileFormat == Aspose.PSD.FileFormat.Ai));
    }

    public IImageExporter CreateInstance()
    {
        return new PngImageExporter();
    }
}
