/*
 * Chooses how an image becomes PDF. A PsdImage goes to PdfImageExporter when it needs raster
 * export, and otherwise is rendered by PsdGarmenixRenderer into a page for PdfExporter. Any other
 * raster image goes to PdfImageExporter, and anything else throws ArgumentException.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.ImageOptions;
using Aspose.Rendering;

/// <summary>
/// Exports images to PDF.
/// </summary>
internal sealed class ImageExporter : IImageExporter
{
    public void Export(Image image, Stream stream, ImageOptionsBase options)
    {
        Export(image, stream, options, Rectangle.Empty);
    }

    public void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        // Only the whole image can be exported; any non-empty bounds are rejected before any work.
        if (!bounds.IsEmpty)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109629574), StringTable.DecodeString(2109629581));
        }

        // The cast throws unless options is PdfOptions, and it runs before any branch, so even the
        // raster paths require PdfOptions.
        PdfOptions pdfOptions = (PdfOptions)options;
        PsdImage psdImage = image as PsdImage;
        if (psdImage != null)
        {
            if (psdImage.IsRasterExportRequired())
            {
                PdfImageExporter rasterExporter = new PdfImageExporter();
                rasterExporter.Export(image, stream, options);
                return;
            }

            PsdGarmenixRenderer renderer = new PsdGarmenixRenderer(psdImage, pdfOptions.ResolutionSettings);
            GarmenixPage page = renderer.Rasterize(options.VectorRasterizationOptions, psdImage.Bounds);
            new PdfExporter().Export(page, stream, options);
            return;
        }

        if (IsRasterImage(image))
        {
            PdfImageExporter rasterExporter = new PdfImageExporter();
            rasterExporter.Export(image, stream, options);
            return;
        }

        throw new ArgumentException(StringTable.DecodeString(2109629656));
    }

    private bool IsRasterImage(Image image)
    {
        return image is RasterImage;
    }
}
