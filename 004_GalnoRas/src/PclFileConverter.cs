/*
 * Declares every loadable word-processing, presentation, text and CHM type as convertible to PCL.
 * It writes either the whole document or one page by casting the document to WordDocumentProcessor
 * and saving brsy() with fresh PclSaveOptions.
 */
using ZenbeMex.Saving;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Writes word-processing, presentation, text and CHM sources to PCL through ZenbeMex.
/// </summary>
internal sealed class PclFileConverter : ConversionJob
{
    /// <summary>
    /// Pairs each source type from the four CanLoad lists with the single PCL target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(WordProcessingConverter.CanLoad.Concat(PresentationFormats2.CanLoad).Concat(TxtLoadConverter.CanLoad).Concat(ChmFileHandler.CanLoad), new FileType[] { PageDescriptionLanguageFileType.Pcl });

    protected override void WriteOutput(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The cast throws InvalidCastException for any document that is not a
        // WordDocumentProcessor.
        var wordsDocument = (WordDocumentProcessor)((object)document);
        PclSaveOptions pclSaveOptions = new PclSaveOptions();
        wordsDocument.brsy().Save(stream, pclSaveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int pageIndex, CancellationToken cancellationToken = default(CancellationToken))
    {
        PclSaveOptions pclSaveOptions = new PclSaveOptions();
        // pageIndex is 1-based here: page 1 becomes PageSet(0), so only that one page is saved.
        pclSaveOptions.PageSet = new PageSet(pageIndex - 1);
        var wordsDocument = (WordDocumentProcessor)((object)document);
        wordsDocument.brsy().Save(stream, (SaveOptions)pclSaveOptions);
    }
}
