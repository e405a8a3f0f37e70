/*
 * A conversion job for spreadsheet output. It pairs every type SpreadsheetLoader can load with the
 * ten listed spreadsheet file types as save targets. Only page-by-page writing is overridden here,
 * and it always throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class SheetBroadcaster : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(SpreadsheetLoader.CanLoad, new FileType[]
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

    protected override void WriteOutputPage(IConvertibleDocument document, Stream fs, int pageNumber, CancellationToken cancellationToken = default)
    {
        // This throws whatever the arguments are; the page number and cancellation token are never
        // read.
        throw new NotSupportedException("Saving to spreadsheet page by page is not supported");
    }
}
