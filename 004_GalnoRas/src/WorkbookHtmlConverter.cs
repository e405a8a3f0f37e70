/*
 * Saves spreadsheet documents as HTML through Aspose.Cells. A whole-document save is refused when
 * more than one worksheet is visible. A page save writes the whole workbook, or, when several
 * sheets are visible, one copied sheet in a new workbook. Both paths embed images as Base64 in a
 * single file and leave out hidden sheets.
 */
using System.Linq;

internal sealed class WorkbookHtmlConverter : ConversionJob
{
    /// <summary>
    /// Built by PairFileTypes from every spreadsheet file type and the two web types, Htm and Html.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>(), new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.WebFileType.Htm, GalnoRas.Conversion.FileTypes.WebFileType.Html });

    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        WorkbookProcessor processor = (WorkbookProcessor)(object)document;
        // Only visible sheets are counted, so one visible sheet plus any number of hidden ones
        // still saves.
        if (processor.brsy().Worksheets.Count((Aspose.Cells.Worksheet asposeWorksheet) => asposeWorksheet.IsVisible) > 1)
        {
            throw new System.NotSupportedException("Saving complete document is not supported");
        }
        Aspose.Cells.HtmlSaveOptions htmlSaveOptions = new Aspose.Cells.HtmlSaveOptions
        {
            ExportImagesAsBase64 = true,
            ExportHiddenWorksheet = false,
            SaveAsSingleFile = true
        };
        processor.brsy().Save(output, htmlSaveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        WorkbookProcessor processor = (WorkbookProcessor)(object)document;
        Aspose.Cells.HtmlSaveOptions htmlSaveOptions = new Aspose.Cells.HtmlSaveOptions();
        htmlSaveOptions.ExportHiddenWorksheet = false;
        htmlSaveOptions.ExportImagesAsBase64 = true;
        htmlSaveOptions.SaveAsSingleFile = true;
        if (processor.brsy().Worksheets.Count((Aspose.Cells.Worksheet asposeWorksheet) => asposeWorksheet.IsVisible) > 1)
        {
            using (Aspose.Cells.Workbook workbook = LoaderFactory2.CreateWorkbook())
            {
                // Clear followed by Add leaves one blank sheet as the copy target.
                workbook.Worksheets.Clear();
                workbook.Worksheets.Add();
                // pageNumber starts at 1 and indexes all worksheets, hidden ones included; for
                // example, page 2 reads Worksheets[1] whether or not that sheet is visible.
                Aspose.Cells.Worksheet worksheet = processor.brsy().Worksheets[pageNumber - 1];
                workbook.Worksheets[0].Copy(worksheet);
                workbook.Save(output, htmlSaveOptions);
            }
        }
        else
        {
            processor.brsy().Save(output, htmlSaveOptions);
        }
    }
}
