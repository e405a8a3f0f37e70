/*
 * Builds Aspose.Cells PdfSaveOptions from spreadsheet load options. When LoadOptions is not a
 * SpreadsheetLoadOptions, factory defaults are used instead. The one-page-per-sheet,
 * all-columns-per-page and size-optimization settings are then copied over. Neither the workbook
 * nor quavaLioptions is read.
 */
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class WorkbookPdfOptionsBuilder : LoadConverterBase<Aspose.Cells.Workbook, Aspose.Cells.PdfSaveOptions>
{
    public override Aspose.Cells.PdfSaveOptions ConvertItem(Aspose.Cells.Workbook nativeDocument, QuavaLioptions quavaLioptions)
    {
        GalnoRas.Conversion.Options.Load.SpreadsheetLoadOptions loadOptions = (LoadOptions as GalnoRas.Conversion.Options.Load.SpreadsheetLoadOptions) ?? LoadOptionsFactory2.CreateSpreadsheetLoadOptions();
        Aspose.Cells.PdfSaveOptions nativeOptions = new Aspose.Cells.PdfSaveOptions();
        nativeOptions.OnePagePerSheet = loadOptions.OnePagePerSheet;
        nativeOptions.OptimizationType = loadOptions.OptimizePdfSize ? Aspose.Cells.Rendering.PdfOptimizationType.MinimumSize : Aspose.Cells.Rendering.PdfOptimizationType.Standard;
        nativeOptions.AllColumnsInOnePagePerSheet = loadOptions.AllColumnsInOnePagePerSheet;
        return nativeOptions;
    }
}
