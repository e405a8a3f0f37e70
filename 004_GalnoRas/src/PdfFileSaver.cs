/*
 * Saves a document held by a PdfPageStamper, reached through brsy(), as a Word document. It writes
 * either the whole document or a single page copied into a new PDF document. Both paths build
 * fresh DocSaveOptions on each call, choosing Doc or DocX from the convert options and taking the
 * recognition mode and image DPI from WordProcessingQuavaLioptions.
 */
using DraneZo;
using GalnoRas.Conversion.Options.Convert;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;

internal sealed class PdfFileSaver : ConversionJob
{
    //ExcludedTargetTypes property to exclude list of formats for the particular source file type
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        PairFileTypes(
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
            FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    protected override void WriteOutput(IConvertibleDocument _document, Stream _stream, CancellationToken _cancellationToken = default)
    {
        // Throws InvalidCastException when the document is not a PdfPageStamper.
        PdfPageStamper typedDocument = (PdfPageStamper)_document;
        var saveOptions = CreateSaveOptions();
        typedDocument.brsy().Save(_stream, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument _document, Stream _stream, int _index, CancellationToken _cancellationToken = default)
    {
        PdfPageStamper typedDocument = (PdfPageStamper)_document;
        var saveOptions = CreateSaveOptions();
        // The temporary document is disposed when the block ends, after the page has been written
        // to the stream.
        using (var newPdfDocument = LoaderFactory2.CreatePdfDocument())
        {
            // DraneZo page collections are indexed from 1, so _index must be 1-based; only that
            // one page goes into the new document.
            newPdfDocument.Pages.Add(typedDocument.brsy().Pages[_index]);
            newPdfDocument.Save(_stream, saveOptions);
        }
    }

    private DocSaveOptions CreateSaveOptions()
    {
        DocSaveOptions saveOptions = new DocSaveOptions() { AddReturnToLineEnd = true };
        // Only WordProcessingFileType.Doc maps to DocFormat.Doc; every other target format, Docx
        // included, is saved as DocX.
        saveOptions.Format = GetQuavaLioptions().Format == WordProcessingFileType.Doc ? DocSaveOptions.DocFormat.Doc : DocSaveOptions.DocFormat.DocX;
        saveOptions.RelativeHorizontalProximity = 2.5f;

        // Throws InvalidCastException if the convert options are not WordProcessingQuavaLioptions.
        var wordQuavaLioptions = (WordProcessingQuavaLioptions)GetQuavaLioptions();
        // pdfOptions starts from saveOptions, so the format, line-end and proximity settings above
        // carry into the returned options.
        DocSaveOptions pdfOptions = saveOptions;
        // Any recognition mode other than Flow falls back to Textbox.
        pdfOptions.Mode = wordQuavaLioptions.PdfRecognitionMode == PdfRecognitionMode.Flow
                ? DocSaveOptions.RecognitionMode.Flow
                : DocSaveOptions.RecognitionMode.Textbox;

        // One Dpi value sets both the horizontal and the vertical image resolution.
        pdfOptions.ImageResolutionX = wordQuavaLioptions.Dpi;
        pdfOptions.ImageResolutionY = wordQuavaLioptions.Dpi;

        return pdfOptions;
    }
}
