/*
 * Converts a loaded note document to HTML, either the whole document or a single page. CanSaveTo
 * pairs every type the catalog can load with the Html and Htm targets. Both writers cast the
 * document to NoteDocumentLoader, so any other IConvertibleDocument throws InvalidCastException,
 * and both build their options with CreateHtmlSaveOptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class CanSaveToFormats : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ConverterCatalog.CanLoad, new FileType[] { WebFileType.Html, WebFileType.Htm });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        NoteDocumentLoader loader = (NoteDocumentLoader)document;
        loader.GetDocument().Save(output, CreateHtmlSaveOptions(loader.GetDocument()));
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int page, CancellationToken cancellationToken = default(CancellationToken))
    {
        NoteDocumentLoader loader = (NoteDocumentLoader)document;
        Aspose.Note.Saving.HtmlSaveOptions options = CreateHtmlSaveOptions(loader.GetDocument());
        // The page argument is one-based, so page 3 becomes PageIndex 2, and PageCount 1 limits
        // the output to that page.
        options.PageIndex = page - 1;
        options.PageCount = 1;
        loader.GetDocument().Save(output, options);
    }
}
