/*
 * Converts a loaded diagram into a Word document: it builds master pages, inserts each page
 * through InsertPage with a page break between pages, and saves as Doc when the chosen format is
 * Doc and as Docx otherwise. WriteOutputPage extracts a single page and writes it alone.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenbeMex;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class DiagramToWordConverter : ConversionJob
{
    /// <summary>
    /// Pairs each type FormatCatalog4 can load with the word-processing types outside
    /// ExcludedTargetTypes, through PairFileTypes.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FormatCatalog4.CanLoad, FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    protected override void WriteOutput(IConvertibleDocument source, Stream target, CancellationToken cancellationToken = default(CancellationToken))
    {
        var diagram = DiagramMasterConverter.BuildMasterPages(((DiagramDocumentInfoLoader)source).GetDiagram());
        var document = LoaderFactory2.CreateWordDocument();
        var builder = new DocumentBuilder(document);

        // Iterate through all pages and save them to a single document
        for (int pageIndex = 0; pageIndex < source.PageCount(); pageIndex++)
        {
            InsertPage(diagram, builder, pageIndex);

            // Add a page break between pages (except for the last page)
            if (pageIndex < source.PageCount() - 1)
            {
                // With 3 pages, breaks follow pages 0 and 1 only, so no empty page trails the last
                // one.
                builder.InsertBreak(BreakType.PageBreak);
            }
        }

        // Save the document to the target stream
        var saveFormat = GetQuavaLioptions().Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;
        document.Save(target, saveFormat);
    }

    protected override void WriteOutputPage(IConvertibleDocument source, Stream target, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        // pageNumber is 1-based, so page 2 becomes index 1; the extracted diagram holds just that
        // page, which is why InsertPage reads it at index 0 below.
        var diagram = DiagramMasterConverter.ExtractMasterPage(((DiagramDocumentInfoLoader)source).GetDiagram(), pageNumber - 1);
        var document = LoaderFactory2.CreateWordDocument();
        var builder = new DocumentBuilder(document);

        InsertPage(diagram, builder, 0);

        // Save the document to the target stream
        var saveFormat = GetQuavaLioptions().Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;
        document.Save(target, saveFormat);
    }
}
