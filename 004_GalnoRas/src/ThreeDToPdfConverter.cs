/*
 * Converts loaded 3D scenes to PDF through Aspose.ThreeD by saving the document's scene with
 * default PDF save options to the output stream. The supported pairs join the catalog's loadable
 * formats with PDF, and page-by-page output throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.ThreeD.Formats;
using GalnoRas.Conversion.FileTypes;

internal sealed class ThreeDToPdfConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileFormatCatalog.CanLoad, new FileType[] { PdfFileType.Pdf });

    protected override void WriteOutput(IConvertibleDocument netCollection, Stream document, CancellationToken token = default)
    {
        // The direct cast throws InvalidCastException for any document that is not a
        // ThreeDDocumentAdapter.
        var nc = (ThreeDDocumentAdapter)netCollection;
        var saveOptions = new PdfSaveOptions();

        nc.GetScene().Save(document, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument netCollection, Stream document, int page, CancellationToken token = default)
    {
        throw new NotSupportedException("Saving 3D to pdf by page is not supported");
    }
}
