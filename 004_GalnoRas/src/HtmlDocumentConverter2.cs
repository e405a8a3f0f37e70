/*
 * Converts a document to HTML by running the PDF library's HTML save with a custom markup
 * strategy. That strategy copies the generated markup into the caller's output stream. The
 * whole-document and single-page paths both end in SaveAsHtml, and the page path first copies the
 * chosen page into a fresh document. CanSaveTo is built by PairFileTypes from eight target types
 * and four HTML-family types.
 */
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class HtmlDocumentConverter2 : ConversionJob
{
    private Stream output;

    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>>
        CanSaveTo = PairFileTypes(new[] {(FileType)PdfFileType.Pdf, PageDescriptionLanguageFileType.Pcl, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Cgm, PageDescriptionLanguageFileType.Xps, PageDescriptionLanguageFileType.Oxps, PageDescriptionLanguageFileType.Tex, EBookFileType.Epub}, new[] {(FileType)WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht});

    protected override void WriteOutput(IConvertibleDocument document, Stream outputStream,
        CancellationToken cancellationToken = default)
    {
        // The cast goes through object, so the document must really be a PdfPageStamper, or an
        // InvalidCastException is thrown.
        var stamper = (PdfPageStamper)(object)document;
        SaveAsHtml(stamper.brsy(), outputStream);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream outputStream, int pageNumber,
        CancellationToken cancellationToken = default)
    {
        var stamper = (PdfPageStamper)(object)document;

        // DraneZo page indexes start at 1, so pageNumber has to be 1-based. The page is copied
        // into a fresh document so that only it is saved.
        using (var doc = LoaderFactory2.CreatePdfDocument())
        {
            doc.Pages.Add(stamper.brsy().Pages[pageNumber]);
            SaveAsHtml(doc, outputStream);
        }
    }

    private void SaveAsHtml(DraneZo.Document doc, Stream outputStream)
    {
        var options = CreateHtmlSaveOptions(doc);
        options.CustomHtmlSavingStrategy = WriteMarkup;
        // WriteMarkup runs as a callback during Save and writes to this field, so the field has to
        // be set before Save. Because it is instance state, overlapping saves on one instance
        // would share it.
        output = outputStream;
        doc.Save("c:\\fakepath", options);
    }

    private void WriteMarkup(DraneZo.HtmlSaveOptions.HtmlPageMarkupSavingInfo htmlPageMarkup)
    {
        var content = new byte[htmlPageMarkup.ContentStream.Length];

        htmlPageMarkup.ContentStream.Read(content, 0, content.Length);
        output.Write(content, 0, content.Length);

        // The output is rewound after writing so it is left at position 0. This requires a
        // seekable output stream.
        output.Seek(0, SeekOrigin.Begin);
    }
}
