/*
 * Converts loaded vCard documents into spreadsheet output. CanSaveTo pairs the types in
 * FileLoadSupport.CanLoad with each of the listed spreadsheet formats. The whole document is
 * written in one call from its card list, and page-by-page output is rejected.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class VcfSpreadsheetConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileLoadSupport.CanLoad, new FileType[] { SpreadsheetFileType.Xls, SpreadsheetFileType.Xlsx, SpreadsheetFileType.Xlsm, SpreadsheetFileType.Xlsb, SpreadsheetFileType.Csv, SpreadsheetFileType.Ods, SpreadsheetFileType.Xltx, SpreadsheetFileType.Xltm, SpreadsheetFileType.Garvira, SpreadsheetFileType.Xlam });

    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default (System.Threading.CancellationToken))
    {
      // The cast requires the document to be a VcfDocumentSource, and any other type throws
      // InvalidCastException. The cancellation token is not checked during the write.
      VcfDocumentSource source = (VcfDocumentSource) document;
      VCardExporter.SaveAsSpreadsheet(output, source.GetCards());
    }

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int page, System.Threading.CancellationToken cancellationToken = default (System.Threading.CancellationToken))
    {
      throw new NotSupportedException("Saving vcf to spreadsheet by page is not supported");
    }
}
