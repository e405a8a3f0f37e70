/*
 * Saves diagram documents as PDF. CanSaveTo pairs each type DiagramLoader2 can load with PDF, and
 * both write methods cast the source to DiagramDocumentInfoLoader before saving it with
 * GetSaveOptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

#pragma warning disable 1591

internal sealed partial class DiagramPdfConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(DiagramLoader2.CanLoad, new FileType[] { PdfFileType.Pdf });

    protected override void WriteOutput(IConvertibleDocument sourceDoc, Stream destinationDoc, CancellationToken cancellationToken = default)
    {
        var document = ((DiagramDocumentInfoLoader)sourceDoc).GetDocument();
        document.Save(destinationDoc, GetSaveOptions(document));
    }

    protected override void WriteOutputPage(IConvertibleDocument sourceDoc, Stream destinationDoc, int page, CancellationToken cancellationToken = default)
    {
        var document = ((DiagramDocumentInfoLoader)sourceDoc).GetDocument();
        var options = GetSaveOptions(document);
        // Pages arrive 1-based while PageIndex is 0-based, so page 3 becomes index 2; PageCount of
        // 1 limits the output to that one page.
        options.PageIndex = page - 1;
        options.PageCount = 1;
        document.Save(destinationDoc, options);
    }
}
