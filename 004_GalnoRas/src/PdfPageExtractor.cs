/*
 * Moves one PDF page to a new position and returns the result as a stream, using load options
 * taken from the node.
 */
using System.IO;
using DraneZo;

internal sealed class PdfPageExtractor : PageEditorBase, IStreamProcessor
{
    public Stream Process(Stream input, SizedNode node)
    {
        PdfLoadOptions2 loadOptions = new PdfLoadOptions2(node.ayxm(), node.ayxn());
        using (PdfLoader2 pdfDoc = new PdfLoader2(input, loadOptions, true))
        {
            // GetWidth() is the source page and GetHeight() the target position, both 1-based in
            // DraneZo.
            Page page = pdfDoc.arfk.Pages[node.GetWidth()];
            using (PdfLoader2 pdfDoc2 = new PdfLoader2(true))
            {
                pdfDoc2.arfk.Pages.Add(page);

                pdfDoc.arfk.Pages.Delete(node.GetWidth());

                // After the delete the page count is one lower. With five pages, GetWidth 2 and
                // GetHeight 4, the moved page ends up as page 4, after the former pages 3 and 4.
                pdfDoc.arfk.Pages.Insert(node.GetHeight(), pdfDoc2.arfk.Pages[1]);

                PageEditorBase.uuc(pdfDoc.arfk);
                return PageEditorBase.uuc(pdfDoc.arfk, node.ayxm());
            }
        }
    }
}
