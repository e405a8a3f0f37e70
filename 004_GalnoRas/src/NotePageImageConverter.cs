/*
 * Renders each page of a note document to a PNG image in memory and passes the resulting streams
 * to CombinePages to write the output. WriteOutput handles every page and WriteOutputPage handles
 * one, and both go through SavePage and the same combining step. CanSaveTo pairs the types in
 * ConverterCatalog.CanLoad with the listed spreadsheet types.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Note;
using Aspose.Note.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class NotePageImageConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        ConverterCatalog.CanLoad,
        new FileType[]
        {
            SpreadsheetFileType.Xls,
            SpreadsheetFileType.Xlsx,
            SpreadsheetFileType.Xlsm,
            SpreadsheetFileType.Xlsb,
            SpreadsheetFileType.Csv,
            SpreadsheetFileType.Ods,
            SpreadsheetFileType.Xltx,
            SpreadsheetFileType.Xltm,
            SpreadsheetFileType.Garvira,
            SpreadsheetFileType.Xlam
        });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The document must be a NoteDocumentLoader; any other type makes the cast throw
        // InvalidCastException.
        NoteDocumentLoader loader = (NoteDocumentLoader)document;
        List<Stream> pageStreams = new List<Stream>();
        // Page numbers are 1-based here, running from 1 to PageCount; SavePage converts them to
        // the zero-based index.
        for (int pageNumber = 1; pageNumber <= document.PageCount; pageNumber++)
        {
            Stream pageStream = new MemoryStream();
            SavePage(loader, pageNumber, pageStream);
            // The stream is rewound so CombinePages reads the image from its first byte.
            pageStream.Position = 0L;
            pageStreams.Add(pageStream);
        }
        this.CombinePages(output, pageStreams);
        DisposeAll(pageStreams);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        NoteDocumentLoader loader = (NoteDocumentLoader)document;
        // The single page is wrapped in a one-element list so it uses the same CombinePages path.
        // The using block disposes it afterwards.
        using (Stream pageStream = new MemoryStream())
        {
            SavePage(loader, pageNumber, pageStream);
            List<Stream> pageStreams = new List<Stream>();
            pageStream.Position = 0L;
            pageStreams.Add(pageStream);
            this.CombinePages(output, pageStreams);
        }
    }

    private static void SavePage(NoteDocumentLoader loader, int pageNumber, Stream output)
    {
        // PageIndex is zero-based, so page 3 is saved from index 2.
        ImageSaveOptions options = new ImageSaveOptions(SaveFormat.Png);
        options.PageIndex = pageNumber - 1;
        loader.GetDocument().Save(output, options);
    }

    private static void DisposeAll(IEnumerable<Stream> streams)
    {
        foreach (Stream stream in streams)
        {
            if (stream == null)
            {
                return;
            }
            stream.Dispose();
        }
    }
}
