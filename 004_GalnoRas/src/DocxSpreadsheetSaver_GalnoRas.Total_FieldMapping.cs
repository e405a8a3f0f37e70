/*
 * Converts a loaded spreadsheet into a single DOCX stream through Aspose.Cells, recalculating
 * formulas before saving. CanSaveTo pairs every spreadsheet file type with Docx as the only
 * target. Page-by-page output is refused.
 */
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents conversion from spreadsheet document to word processing document
/// </summary>
internal sealed class DocxSpreadsheetSaver : ConversionJob {
    /// <inheritdoc />
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        FileType.GetAll<SpreadsheetFileType>(),
        new FileType[] { WordProcessingFileType.Docx });

    /// <inheritdoc />
    protected override void WriteOutput(IConvertibleDocument a, System.IO.Stream b, System.Threading.CancellationToken c = default) {
        bool l;
        // Without spreadsheet load options, including when LoadOptions returns null, every sheet
        // defaults to all columns on one page.
        if (((WorkbookProcessor)a).LoadOptions() is SpreadsheetLoadOptions spreadsheetOptions)
        {
            l = spreadsheetOptions.AllColumnsInOnePagePerSheet;
        }
        else
        {
            l = true;
        }

        ((WorkbookProcessor)a).brsy().CalculateFormula();
        // Formulas were recalculated just before this, so the saved document holds freshly
        // computed cell values.
        var newDocumentEx = new Aspose.Cells.DocxSaveOptions
        {   
            AllColumnsInOnePagePerSheet = l         
        };
        ((WorkbookProcessor)a).brsy().Save(b, newDocumentEx);
    }
    /// <inheritdoc />
    protected override void WriteOutputPage(IConvertibleDocument a, System.IO.Stream b, int c, System.Threading.CancellationToken m = default) {
        // Only whole-document output exists for this target, so any page request fails.
        throw new System.NotSupportedException("Saving document to Docx by page is not supported");
    }
}
