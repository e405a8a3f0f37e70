/*
 * Advertises BMP as its format and creates a BmpImageExporter; CanExport accepts only BmpOptions
 * together with a raster image or an image whose format is SVG or AI.
 */
using Aspose.PSD;

internal sealed class BmpExporterDescriptor : Aspose.PSD.IImageExporterDescriptor, Aspose.PSD.IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get { return FileFormat.Bmp; }
    }

    public bool CanExport(Aspose.PSD.Image image, Aspose.PSD.ImageOptionsBase options)
    {
        return options is Aspose.PSD.ImageOptions.BmpOptions && (image is Aspose.PSD.RasterImage || (image != null && (image.FileFormat == Aspose.PSD.FileFormat.Svg || image.FileFormat == Aspose.PSD.FileFormat.Ai)));
    }

    public Aspose.PSD.IImageExporter CreateInstance()
    {
        return new BmpImageExporter();
    }
}
