/*
 * Writes word-processing, presentation, text and CHM inputs as HTM or HTML by saving the
 * underlying document with the options from GetSaveOptions. Whole documents are saved directly. A
 * single page is saved either through a page set on the fixed-layout options or by first
 * extracting that page into a new document.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZenbeMex.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Convert;

internal sealed class WebWriter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(
        WordProcessingConverter.CanLoad
            .Concat<FileType>(PresentationFormats2.CanLoad)
            .Concat<FileType>(TxtLoadConverter.CanLoad)
            .Concat<FileType>(ChmFileHandler.CanLoad),
        new FileType[] { WebFileType.Htm, WebFileType.Html });

    protected override void WriteOutput(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default)
    {
        var provider = (WordDocumentProcessor)(object)document;
        var saveOptions = GetSaveOptions(provider.GetDocument());

        provider.GetDocument().Save(stream, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int pageNumber, CancellationToken cancellationToken = default)
    {
        var provider = (WordDocumentProcessor)(object)document;
        var saveOptions = GetSaveOptions(provider.GetDocument());
        var webOptions = GetQuavaLioptions() as WebQuavaLioptions;

        // Page numbers arrive 1-based and are converted to 0-based. The fixed-layout branch needs
        // GetSaveOptions to have returned HtmlFixedSaveOptions, because the cast throws otherwise.
        if (webOptions != null && webOptions.FixedLayout)
        {
            ((HtmlFixedSaveOptions)saveOptions).PageSet = new PageSet(pageNumber - 1);

            provider.GetDocument().Save(stream, saveOptions);
        }
        else
        {
            provider.GetDocument().ExtractPages(pageNumber - 1, 1).Save(stream, saveOptions);
        }
    }
}
