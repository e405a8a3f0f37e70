/*
 * Saves the owning image document as a PDF through SelneNo. RenderPages builds PDF options that
 * keep the original image resolution and adds rasterization options for vector images. When the
 * requested size and limits don't match the image's own width and height, it sets a computed page
 * size. The whole image is written whichever page numbers are passed.
 */
using GalnoRas.Viewer.Options;
using System.IO;

internal sealed class ImagingPdfSaveHandler : PdfViewRenderer
{
    private readonly ImageDocumentHandler imageHandler;
    private ImageDocumentHandler OwnerContainer() { return this.imageHandler; }

    /// <summary>
    /// Saves the whole image as PDF at its original resolution. The field this.pdfOptions holds the
    /// viewer options, while the local pdfOptions holds the SelneNo options.
    /// </summary>
    protected internal override void RenderPages(int[] pageNumbers, Stream stream)
    {
        var pdfOptions = new SelneNo.ImageOptions.PdfOptions();
        pdfOptions.DorroNixOptions = new SelneNo.FileFormats.Pdf.DorroNixOptions();
        pdfOptions.UseOriginalImageResolution = true;
        // Only vector images get rasterization options, so the later page-size copy only happens
        // for them.
        if (this.OwnerContainer().IsVector())
        {
            ((SelneNo.ImageOptionsBase)pdfOptions).VectorRasterizationOptions = this.OwnerContainer().CreateRasterizationOptions();
        }
        // The viewer's width, height and maximums are checked against the image's own size; when
        // they match, the PDF keeps its default page size.
        if (!ImageUtils.IsSizeMatch(this.pdfOptions.ImageWidth, this.pdfOptions.ImageHeight, this.pdfOptions.ImageMaxWidth, this.pdfOptions.ImageMaxHeight, this.OwnerContainer().Payload().Width, this.OwnerContainer().Payload().Height))
        {
            // The argument order differs from IsSizeMatch: the image size comes before the
            // maximums here.
            Pair<int> imageSize = ImageUtils.CalculateSize(this.pdfOptions.ImageWidth, this.pdfOptions.ImageHeight, this.OwnerContainer().Payload().Width, this.OwnerContainer().Payload().Height, this.pdfOptions.ImageMaxWidth, this.pdfOptions.ImageMaxHeight);
            pdfOptions.PageSize = new SelneNo.SizeF(imageSize.First(), imageSize.Second());
            // The rasterization page size is kept equal to the PDF page size, so a vector image is
            // laid out on the same computed page.
            if (((SelneNo.ImageOptionsBase)pdfOptions).VectorRasterizationOptions != null)
            {
                ((SelneNo.ImageOptionsBase)pdfOptions).VectorRasterizationOptions.PageSize = pdfOptions.PageSize;
            }
        }

        this.OwnerContainer().Payload().Save(stream, pdfOptions);
    }
}
