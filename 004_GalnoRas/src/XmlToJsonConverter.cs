/// <summary>
/// Saves a loaded document as XML or JSON. For XML the source bytes are copied through unchanged.
/// For JSON the XML is imported into the first worksheet of a workbook, the used range is exported
/// as JSON text, and that text is written as UTF-8.
/// </summary>
internal sealed class XmlToJsonConverter : ConversionJob {
    /// <summary>
    /// Pairs each type in FileTypeInfo.CanLoad with the JSON and XML web types.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileTypeInfo.CanLoad, (System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.WebFileType[]{GalnoRas.Conversion.FileTypes.WebFileType.Json, GalnoRas.Conversion.FileTypes.WebFileType.Xml});
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default) {
        WorkbookStream source = (WorkbookStream)document;
        if ((GalnoRas.Conversion.Contracts.Enumeration)GetQuavaLioptions().Format == (GalnoRas.Conversion.Contracts.Enumeration)GalnoRas.Conversion.FileTypes.WebFileType.Xml) {
            byte[] buffer = new byte[16384];
            // Rewinding first makes the copy start at byte zero whatever position earlier reads
            // left behind. This requires a seekable source stream.
            source.GetStream().Seek(0L, System.IO.SeekOrigin.Begin);
            int bytesRead;
            while ((bytesRead = source.GetStream().Read(buffer, 0, buffer.Length)) > 0) {
                output.Write(buffer, 0, bytesRead);
            }
            return;
        }
        Aspose.Cells.Workbook workbook = LoaderFactory2.CreateWorkbook();
        try {
            source.GetStream().Seek(0L, System.IO.SeekOrigin.Begin);
            // The XML lands on a sheet named Sheet1 starting at the first cell.
            workbook.ImportXml(source.GetStream(), "Sheet1", 0, 0);
            Aspose.Cells.Cell lastCell = workbook.Worksheets[0].Cells.LastCell;
            Aspose.Cells.Utility.ExportRangeToJsonOptions options = new Aspose.Cells.Utility.ExportRangeToJsonOptions();
            // LastCell is zero-based, so adding one gives counts. A last cell at row 4, column 2
            // exports a range of 5 rows by 3 columns starting at the origin.
            string json = Aspose.Cells.Utility.JsonUtility.ExportRangeToJson(workbook.Worksheets[0].Cells.CreateRange(0, 0, lastCell.Row + 1, lastCell.Column + 1), options);
            // Encoding.UTF8.GetBytes emits no byte-order mark, so the output is bare UTF-8.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
            output.Write(bytes, 0, bytes.Length);
        } finally {
            if (workbook != null) {
                workbook.Dispose();
            }
        }
    }
    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int page, System.Threading.CancellationToken cancellationToken = default) {
        // This format can only be written as a whole document.
        throw new System.NotSupportedException("Saving to data page by page is not supported");
    }
}
