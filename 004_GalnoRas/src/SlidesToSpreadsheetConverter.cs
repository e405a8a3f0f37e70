/*
 * Converts a presentation into a spreadsheet in which each slide becomes an SVG picture on its own
 * worksheet. WriteOutput adds every slide in slide order, while WriteOutputPage adds just one.
 * Both start from an emptied workbook and save it with GetSaveOptions.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed partial class SlidesToSpreadsheetConverter : ConversionJob
{
    /// <summary>
    /// Pairs each type in PresentationConverter.CanLoad with each of the 14 spreadsheet types
    /// listed here as a save target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(PresentationConverter.CanLoad, new FileType[14]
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

    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream stream, System.Threading.CancellationToken cancellationToken = default)
    {
        PresentationConverter6 obj = (PresentationConverter6)document;
        using Aspose.Cells.Workbook cell = LoaderFactory2.CreateWorkbook();
        // The default sheets are removed so that the workbook holds one sheet per added slide.
        cell.Worksheets.Clear();
        using IEnumerator<Aspose.Slides.ISlide> enumerator = ((IEnumerable<Aspose.Slides.ISlide>)obj.GetDocument().Slides).GetEnumerator();
        while (enumerator.MoveNext())
        {
            Aspose.Slides.ISlide current = enumerator.Current;
            AddSlide(cell, current);
        }

        cell.Save(stream, GetSaveOptions(cell));
    }

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream stream, int pageNumber, System.Threading.CancellationToken cancellationToken = default)
    {
        PresentationConverter6 obj = (PresentationConverter6)document;
        using Aspose.Cells.Workbook cell = LoaderFactory2.CreateWorkbook();
        cell.Worksheets.Clear();
        // pageNumber counts from 1.
        AddSlide(cell, obj.GetDocument().Slides[pageNumber - 1]);
        cell.Save(stream, GetSaveOptions(cell));
    }

    private void AddSlide(Aspose.Cells.Workbook workbook, Aspose.Slides.ISlide page)
    {
        using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        page.WriteAsSvg(memoryStream);
        // WriteAsSvg leaves the stream position at the end of the SVG; rewinding lets Pictures.Add
        // read the image from its start.
        memoryStream.Position = 0L;
        int num = workbook.Worksheets.Add();
        // Row 0 and column 0 anchor the picture at the first cell of the new sheet.
        workbook.Worksheets[num].Pictures.Add(0, 0, memoryStream);
    }
}
