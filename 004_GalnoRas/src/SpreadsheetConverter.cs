/*
 * Saves a loaded workbook to a stream through Aspose.Cells, either as a whole workbook or one
 * worksheet at a time. CanSaveTo pairs the spreadsheet source types with the listed target
 * formats. CSV and tab-delimited output use the separator and encoding from the conversion
 * options, and each worksheet's text is concatenated into one stream, because a text save holds
 * only the active sheet. A single page is written by copying one worksheet into a fresh one-sheet
 * workbook.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Cells;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Spreadsheet converter class.
/// </summary>
internal sealed partial class SpreadsheetConverter : ConversionJob
{
    /// <summary>
    /// List of supported conversions
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileType.GetAll<SpreadsheetFileType>(), new FileType[]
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
        SpreadsheetFileType.Xlam,
        SpreadsheetFileType.Fods,
        SpreadsheetFileType.Dif,
        SpreadsheetFileType.Sxc,
        SpreadsheetFileType.Xlt
    });

    protected override void WriteOutput(IConvertibleDocument document, Stream strm, CancellationToken token = default(CancellationToken))
    {
        WorkbookProcessor loadedDocument = (WorkbookProcessor)document;
        var type = GetAsposeType(loadedDocument.Book());
        if (type == SaveFormat.Csv || type == SaveFormat.TabDelimited)
        {
            var txtoption = new TxtSaveOptions
            {
                Separator = ((SpreadsheetQuavaLioptions)GetQuavaLioptions()).Separator,
                Encoding = ((SpreadsheetQuavaLioptions)GetQuavaLioptions()).Encoding
            };
            Export(loadedDocument.Book(), strm, txtoption);
        }
        else
        {
            loadedDocument.Book().Save(strm, type);
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int pageNumber, CancellationToken cancellationToken)
    {
        WorkbookProcessor loadedDocument = (WorkbookProcessor)document;
        using (var book = LoaderFactory2.CreateWorkbook())
        {
            // Clear and then Add leave exactly one blank sheet, so the output holds only the
            // requested worksheet.
            book.Worksheets.Clear();
            book.Worksheets.Add();
            // Page numbers are 1-based, so page 1 maps to worksheet index 0.
            Worksheet worksheet = loadedDocument.Book().Worksheets[pageNumber - 1];
            book.Worksheets[0].Copy(worksheet);
            SaveFormat type = GetAsposeType(book);
            book.Save(stream, type);
        }
    }

    private static void Export(Workbook workbook, Stream stream, TxtSaveOptions txtSaveOptions)
    {
        // Truncating needs a seekable, writable stream. Any earlier content is discarded.
        stream.SetLength(0);
        byte[] buffer;
        for (int index = 0; index < workbook.Worksheets.Count; ++index)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The active sheet selects which sheet the text save writes. This changes the
                // workbook, leaving the last sheet active afterwards.
                workbook.Worksheets.ActiveSheetIndex = index;
                workbook.Save((Stream)memoryStream, (SaveOptions)txtSaveOptions);
                memoryStream.Position = 0L;
                buffer = new byte[memoryStream.Length];
                memoryStream.Read(buffer, 0, buffer.Length);
                // The sheets' texts are appended back to back, with no separator added between
                // them.
                stream.Write(buffer, 0, buffer.Length);
            }
        }
    }
}
