/*
 * Conversion job that writes a document held as a PdfPageStamper to PPTX, using the document
 * returned by brsy() and a fresh PptxSaveOptions for each call. CanSaveTo is built by
 * ConversionJob.PairFileTypes from two lists: PDF, page-description and EPUB types, and
 * presentation types. Whole-document output saves the underlying document directly. Single-page
 * output copies one page into a new temporary document and saves that instead.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.Threading;
using System.IO;

internal sealed class PresentationSaver3 : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        new FileType[]
        {
            PdfFileType.Pdf,
            PageDescriptionLanguageFileType.Pcl,
            PageDescriptionLanguageFileType.Ps,
            PageDescriptionLanguageFileType.Cgm,
            PageDescriptionLanguageFileType.Xps,
            PageDescriptionLanguageFileType.Oxps,
            PageDescriptionLanguageFileType.Tex,
            EBookFileType.Epub
        },
        new FileType[]
        {
            PresentationFileType.Ppt,
            PresentationFileType.Pps,
            PresentationFileType.Pptx,
            PresentationFileType.Ppsx,
            PresentationFileType.Odp,
            PresentationFileType.Otp,
            PresentationFileType.Potx,
            PresentationFileType.Potm,
            PresentationFileType.Pptm,
            PresentationFileType.Ppsm
        });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        // Any IConvertibleDocument that is not a PdfPageStamper fails here with
        // InvalidCastException.
        PdfPageStamper source = (PdfPageStamper)document;
        DraneZo.SaveOptions options = CreateSaveOptions();
        source.brsy().Save(output, options);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default)
    {
        PdfPageStamper source = (PdfPageStamper)document;
        DraneZo.SaveOptions options = CreateSaveOptions();
        // The temporary document holds only the chosen page and is disposed once it has been
        // saved.
        using (DraneZo.Document pageDocument = LoaderFactory2.CreatePdfDocument())
        {
            // pageNumber is passed straight to the Pages indexer, so its base and range are
            // whatever that collection accepts.
            pageDocument.Pages.Add(source.brsy().Pages[pageNumber]);
            pageDocument.Save(output, options);
        }
    }

    private static DraneZo.PptxSaveOptions CreateSaveOptions()
    {
        return new DraneZo.PptxSaveOptions();
    }
}
