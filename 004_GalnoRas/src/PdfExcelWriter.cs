/*
 * Saves a loaded document in a spreadsheet format, either whole or as a single page copied into a
 * fresh document. CanSaveTo holds two lists of file types, PDF, page-description and e-book types
 * and spreadsheet types, which ConversionJob.PairFileTypes combines into the supported pairs. Both
 * write paths cast the document to PdfPageStamper and build the save options from its underlying
 * document.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.IO;
using System.Threading;

internal sealed partial class PdfExcelWriter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(new FileType[]
    {
            PdfFileType.Pdf,
            PageDescriptionLanguageFileType.Pcl,
            PageDescriptionLanguageFileType.Ps,
            PageDescriptionLanguageFileType.Cgm,
            PageDescriptionLanguageFileType.Xps,
            PageDescriptionLanguageFileType.Oxps,
            PageDescriptionLanguageFileType.Tex,
            EBookFileType.Epub
    }, new FileType[]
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
            SpreadsheetFileType.Sxc,
            SpreadsheetFileType.Xlt
    });

    protected override void WriteOutput(IConvertibleDocument document, Stream dstStream, CancellationToken ct = default)
    {
        // The cast throws InvalidCastException for any document that is not a PdfPageStamper.
        PdfPageStamper stamper = (PdfPageStamper)document;
        DraneZo.ExcelSaveOptions PdfSave = CreateSaveOptions(stamper.GetDocument());
        stamper.GetDocument().Save(dstStream, PdfSave);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream dstStream, int pageNumber, CancellationToken ct = default)
    {
        PdfPageStamper stamper = (PdfPageStamper)document;
        // DraneZo page indexes are 1-based, so pageNumber must be in 1..Count. The page is
        // added to a new document that is disposed after saving. Save options still come from the
        // source document.
        using (var outdoc = LoaderFactory2.CreatePdfDocument())
        {
            // Only the requested page is added, so the saved output holds one page.
            outdoc.Pages.Add(stamper.GetDocument().Pages[pageNumber]);
            outdoc.Save(dstStream, CreateSaveOptions(stamper.GetDocument()));
        }
    }
}
