/*
 * Pairs every file type that the four listed converters can load with XPS as its save target. A
 * document is then written as XPS either in full or as one page.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class XpsSaver : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob
        .PairFileTypes(WordProcessingConverter.CanLoad.Concat(PresentationFormats2.CanLoad)
            .Concat(TxtLoadConverter.CanLoad)
            .Concat(ChmFileHandler.CanLoad),
            new FileType[1] { PageDescriptionLanguageFileType.Xps });

    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output,
        System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // The document must be a WordDocumentProcessor, or the cast throws InvalidCastException.
        // Save options come from CreateSaveOptions for that document.
        WordDocumentProcessor processor = (WordDocumentProcessor)(object)document;
        ZenbeMex.Saving.XpsSaveOptions xpsSaveOptions = CreateSaveOptions(processor.GetDocument());
        processor.GetDocument().Save(output, xpsSaveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber,
        System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        WordDocumentProcessor processor = (WordDocumentProcessor)(object)document;
        ZenbeMex.Saving.XpsSaveOptions xpsSaveOptions = CreateSaveOptions(processor.GetDocument());
        // pageNumber is one-based while PageSet takes a zero-based index, so page 1 saves index 0.
        xpsSaveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
        processor.GetDocument().Save(output, xpsSaveOptions);
    }
}
