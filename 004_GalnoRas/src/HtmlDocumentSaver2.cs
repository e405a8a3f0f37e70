/*
 * A conversion job that saves word-processing documents as AZW3. CanSaveTo pairs every type
 * loadable by four converters with Azw3. Both write methods cast the document to
 * WordDocumentProcessor, build save options with axip from the object that brsy() returns, and
 * save either the whole document or one page.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

internal sealed class HtmlDocumentSaver2 : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = PairFileTypes(WordProcessingConverter.CanLoad.Concat(ChmFileHandler.CanLoad).Concat(PresentationFormats2.CanLoad)
        .Concat(TxtLoadConverter.CanLoad), new GalnoRas.Conversion.FileTypes.FileType[1] { GalnoRas.Conversion.FileTypes.EBookFileType.Azw3 });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        // Any document that is not a WordDocumentProcessor makes this cast throw
        // InvalidCastException.
        var processor = (WordDocumentProcessor)document;
        var saveOptions = axip(processor.brsy());
        processor.brsy().Save(output, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default)
    {
        var processor = (WordDocumentProcessor)document;
        var saveOptions = axip(processor.brsy());
        // pageNumber is one-based while ExtractPages takes a zero-based start, so page 1 extracts
        // index 0 with a count of 1.
        processor.brsy().ExtractPages(pageNumber - 1, 1).Save(output, saveOptions);
    }
}
