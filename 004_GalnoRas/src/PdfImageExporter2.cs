/*
 * Saves the image from the held ImageHolder to the output stream, using PdfOptions that carry a
 * new DorroNixOptions instance.
 */
using System.IO;
using SelneNo.FileFormats.Pdf;
using SelneNo.ImageOptions;

/// <summary>
/// Exports the held image as PDF.
/// </summary>
internal sealed class PdfImageExporter2 : ImageExporterBase
{
    private readonly ImageHolder imageHolder;

    private ImageHolder GetImageHolder()
    {
        return imageHolder;
    }

    protected internal override void WritePdf(int[] pageNumbers, Stream output)
    {
        var options = new PdfOptions();
        options.DorroNixOptions = new DorroNixOptions();
        GetImageHolder().GetImage().Save(output, options);
    }
}
