using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Pdf format exporter.
/// </summary>
internal sealed partial class PdfImageExporter : IImageExporter
{
    #region IImageExporter Members
    /// <summary>
    /// Exports image to <see cref="Stream"/>.
    /// </summary>
    /// <param name="image"><see cref="Image"/> instance.</param>
    /// <param name="stream"><see cref="Stream"/> object.</param>
    /// <param name="imageOptions">Export options.</param>
    public void Export(Image image, Stream stream, ImageOptionsBase imageOptions)
    {
        this.Export(image, stream, imageOptions, Rectangle.Empty);
    }

    /// <summary>
    /// Exports image to <see cref="Stream"/>.
    /// </summary>
    /// <param name="image"><see cref="Image"/> instance.</param>
    /// <param name="stream"><see cref="Stream"/> object.</param>
    /// <param name="imageOptions">Export options.</param>
    /// <param name="rectangle">Area of the image to save.</param>
    public void Export(Image image, Stream stream, ImageOptionsBase imageOptions, Rectangle rectangle)
    {
        if (!rectangle.IsEmpty)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1625576602), StringTable.GetString(1625576597));
        }

        PdfOptions pdfOptions = (PdfOptions)imageOptions;

        if (image is PsdImage psdImage)
        {
            if (psdImage.IsRasterExportRequired())
            {
                var rasterExporter = new PdfExportHelper();
                rasterExporter.Export(image, stream, imageOptions);
                return;
            }

            Aspose.Rendering.GarmenixPage page = new PdfPageBuilder(psdImage, pdfOptions.ResolutionSettings)
                .BuildPage(imageOptions.VectorRasterizationOptions, psdImage.Bounds);
            new PdfWriter().Write(page, stream, imageOptions);
            return;
        }

        if (CanExportAsRaster(image))
        {
            var rasterExporter = new PdfExportHelper();
            rasterExporter.Export(image, stream, imageOptions);
            return;
        }

        throw new ArgumentException(StringTable.GetString(1625576288));
    }
    #endregion
}
