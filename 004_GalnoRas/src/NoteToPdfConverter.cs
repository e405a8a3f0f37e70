/*
 * Converts loaded note documents to PDF with Aspose.Note, either whole or as a single page,
 * through the NoteDocumentLoader that the document is cast to. The cast throws
 * InvalidCastException for any other IConvertibleDocument.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using Aspose.Note;

internal sealed class NoteToPdfConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ConverterCatalog.CanLoad, new FileType[] { PdfFileType.Pdf });

    protected override void WriteOutput(IConvertibleDocument document, Stream stream, CancellationToken token = default(CancellationToken))
    {
        var jsDocument = (NoteDocumentLoader)document;
        jsDocument.brsy().Save(stream, SaveFormat.Pdf);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int page, CancellationToken token = default(CancellationToken))
    {
        var jsDocument = (NoteDocumentLoader)document;
        // Callers number pages from 1, while PageIndex counts from 0, so page 3 saves the page at
        // index 2. PageCount 1 limits the output to that page.
        var pdfSaveOptions = new Aspose.Note.Saving.PdfSaveOptions
        {
            PageIndex = page - 1,
            PageCount = 1
        };
        jsDocument.brsy().Save(stream, pdfSaveOptions);
    }
}
