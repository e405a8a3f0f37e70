/*
 * Builds a PdfBookmark from an outline item, copying only its title.
 */
using GalnoRas.Metadata.Formats.Document;

internal sealed class PdfBookmarkConverter
{
    public PdfBookmark ToPdfBookmark(DraneZo.OutlineItemCollection item)
    {
        var pdfBookmark = new PdfBookmark();
        pdfBookmark.SetTitle(item.Title);
        return pdfBookmark;
    }
}
