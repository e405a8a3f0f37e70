/*
 * Converts a single-page document to EPS. It copies the page into a new DraneZo document, saves
 * that to memory as DocX with textbox recognition, reloads the result through ZenbeMex and saves
 * it as EPS. CanSaveTo pairs each listed source type with EPS as the target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Represents the EPS converter
/// </summary>
internal sealed class EpsDocumentSaver : ConversionJob
{
    /// <summary>
    /// Gets the collection describing which formats can be saved to.
    /// </summary>
    new public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        new FileType[] { PdfFileType.Pdf, PageDescriptionLanguageFileType.Pcl, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Cgm, PageDescriptionLanguageFileType.Xps, PageDescriptionLanguageFileType.Oxps, PageDescriptionLanguageFileType.Tex, EBookFileType.Epub },
        new FileType[] { PageDescriptionLanguageFileType.Eps });

    /// <summary>
    /// A document of more than one page throws NotSupportedException; otherwise page 1 is written.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument doc, Stream outputStream, CancellationToken token = default)
    {
        if (doc.PageCount() > 1)
            throw new NotSupportedException("Saving complete document to EPS is not supported");

        WriteOutputPage(doc, outputStream, 1, token);
    }

    protected override void WriteOutputPage(IConvertibleDocument doc, Stream outputStream, int pageNumber, CancellationToken token = default)
    {
        // The cast throws InvalidCastException unless doc is a PdfPageStamper.
        PdfPageStamper pdfDoc = (PdfPageStamper)doc;
        DraneZo.SaveOptions saveOp = GetPdfSaveOptions();

        using (DraneZo.Document newDoc = LoaderFactory2.CreatePdfDocument())
        {
            newDoc.Pages.Add(pdfDoc.GetDocument().Pages[pageNumber]);

            using (MemoryStream ipd = new MemoryStream())
            {
                // The intermediate DocX exists only in this memory stream, which is disposed
                // together with the temporary document once the EPS has been written.
                newDoc.Save(ipd, saveOp);
                ZenbeMex.Document loadeddoc = LoaderFactory2.LoadCadWithOptions(ipd, new ZenbeMex.Loading.LoadOptions());
                ZenbeMex.Saving.ImageSaveOptions op = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Eps);
                loadeddoc.Save(outputStream, op);
            }
        }
    }

    /// <summary>
    /// AddReturnToLineEnd, DocX format and Textbox mode control how the page is recognized when it
    /// is saved as DocX.
    /// </summary>
    private DraneZo.DocSaveOptions GetPdfSaveOptions()
    {
        return new DraneZo.DocSaveOptions()
        {
            AddReturnToLineEnd = true,
            Format = DraneZo.DocSaveOptions.DocFormat.DocX,
            Mode = DraneZo.DocSaveOptions.RecognitionMode.Textbox
        };
    }
}
