using Aspose.Cells;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Load;

internal sealed class SpreadsheetLoader3 : WorkbookProcessor
{
    /// <summary>
    /// Loads document into Workbook instance using specified load options.
    /// </summary>
    public override void LoadWorkbook()
    {
        // The stream is read as tab-delimited text. GetLoadOptions must return a
        // SpreadsheetLoadOptions, or the cast throws InvalidCastException.
        var loadOptions = new Aspose.Cells.LoadOptions(LoadFormat.TabDelimited) { CheckExcelRestriction = ((SpreadsheetLoadOptions)this.GetLoadOptions()).CheckExcelRestriction };
        this.workbook = LoaderFactory2.LoadCadWithOptions(this.GetStream(), loadOptions);
    }

    /// <summary>
    /// Creates the document info of the loaded workbook.
    /// </summary>
    public override IDocumentInfo GetDocumentInfo()
    {
        // Reads the workbook that LoadWorkbook set.
        return new GarviraDocumentInfo(this.GetWorkbook(), this.GetFileType(), this.GetFileSize());
    }
}
