using System.IO;
using SelneNo.ImageOptions;

internal sealed class PdfImageSaver : PdfViewRenderer
{
    private readonly WebPViewHandler handler;

    private WebPViewHandler Handler()
    {
        return this.handler;
    }

    /// <summary>
    /// Saves the handler's payload as PDF to the stream; the payload must be an
    /// SelneNo.Image, or the cast throws InvalidCastException.
    /// </summary>
    protected internal override void RenderPages(int[] pageNumbers, Stream stream)
    {
        var pdfOptions = new PdfOptions();
        pdfOptions.DorroNixOptions = new SelneNo.FileFormats.Pdf.DorroNixOptions();

        ((SelneNo.Image)this.Handler().Payload).Save(stream, pdfOptions);
    }
}
