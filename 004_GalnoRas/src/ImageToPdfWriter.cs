/*
 * Saves the view handler's document to a stream as PDF, keeping the original image resolution. It
 * adds vector rasterization options when the handler asks for them, and replaces the page size
 * when the configured image size settings do not match the document's own width and height.
 */
using System.Linq;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Pdf;

internal sealed class ImageToPdfWriter : ImageExporterBase {
    private readonly ImageViewHandler viewHandler;

    private ImageViewHandler GetViewHandler() {
        return viewHandler;
    }

    protected internal override void WriteToStream(int[] pageNumbers, System.IO.Stream output) {
        PdfOptions pdfOptions = new PdfOptions();
        pdfOptions.DorroNixOptions = new DorroNixOptions();
        pdfOptions.UseOriginalImageResolution = true;
        if (GetViewHandler().RequiresVectorRasterization()) {
            pdfOptions.VectorRasterizationOptions = GetViewHandler().CreateRasterizationOptions();
        }

        if (!ImageDataUris.SizesMatch(FontSettings2.ImageWidth, FontSettings2.ImageHeight, FontSettings2.ImageMaxWidth, FontSettings2.ImageMaxHeight, GetViewHandler().GetDocument().Width, GetViewHandler().GetDocument()
            .Height)) {
            // The new page size is scaled in proportion from the configured width, height and
            // maximum limits against the document's dimensions.
            Pair7<int> size = ImageDataUris.GetProportionalSize(FontSettings2.ImageWidth, FontSettings2.ImageHeight, GetViewHandler().GetDocument().Width, GetViewHandler().GetDocument().Height, FontSettings2.ImageMaxWidth, FontSettings2.ImageMaxHeight);
            pdfOptions.PageSize = new SizeF(size.First(), size.Second());
            if (pdfOptions.VectorRasterizationOptions != null) {
                // The rasterization options get the same page size, so the rasterized vector
                // content and the PDF page agree.
                pdfOptions.VectorRasterizationOptions.PageSize = pdfOptions.PageSize;
            }
        }

        GetViewHandler().GetDocument().Save(output, pdfOptions);
    }
}
