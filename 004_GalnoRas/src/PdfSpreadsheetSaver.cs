internal sealed partial class PdfSpreadsheetSaver : ConversionJob {
    /// <summary>
    /// Pairs every spreadsheet file type with PDF as the only target, declaring the conversions
    /// this saver offers.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>(),
            new GalnoRas.Conversion.FileTypes.FileType[1] {
                GalnoRas.Conversion.FileTypes.PdfFileType.Pdf
            });

    protected override void
        WriteOutput(IConvertibleDocument document, System.IO.Stream destinationStream,
            System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
        // The cast requires a WorkbookProcessor; any other document type throws
        // InvalidCastException. The whole workbook is saved with options built from it.
        WorkbookProcessor workbookProcessor = (WorkbookProcessor) document;
        Aspose.Cells.PdfSaveOptions saveOptions = CreatePdfSaveOptions(workbookProcessor.GetWorkbook());
        workbookProcessor.GetWorkbook().Save(destinationStream, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream destinationStream,
        int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
        WorkbookProcessor workbookProcessor = (WorkbookProcessor) document;
        Aspose.Cells.PdfSaveOptions saveOptions = CreatePdfSaveOptions(workbookProcessor.GetWorkbook());
        // PageIndex is zero-based while pageNumber is one-based, so page 3 maps to index 2.
        // Setting PageCount to 1 limits the output to that single page.
        saveOptions.PageIndex = pageNumber - 1;
        saveOptions.PageCount = 1;
        workbookProcessor.GetWorkbook().Save(destinationStream, saveOptions);
    }
}
