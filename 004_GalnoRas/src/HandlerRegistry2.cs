/*
 * Maps each supported DocumentFormat to the IStreamLoader that handles it. The constructor fills
 * the dictionary through OnReset, and GetHandler then looks formats up, throwing
 * FileTypeNotSupportedException for a format that was never added. Formats are grouped by family:
 * PDF-like, word processing, spreadsheet, presentation, diagram, note, image, TIFF, archive and
 * audio, plus Tex. A private factory method supplies the loader type for each family.
 */
using System.Collections.Generic;
/// <summary>
/// Registry of loaders per document format
/// </summary>
internal sealed class HandlerRegistry2 : ResetBase
{
    /// <summary>
    /// Keyed by format; each value is a loader created once during OnReset and then returned to
    /// every caller asking for that format.
    /// </summary>
    private readonly IDictionary<DocumentFormat, IStreamLoader> handlers = new Dictionary<DocumentFormat, IStreamLoader>();

    public HandlerRegistry2()
    {
        // The registry is filled here, so a new instance is ready for GetHandler without further
        // setup.
        this.OnReset();
    }

    protected override void OnReset()
    {
        // These Adds run against the empty dictionary of a new instance; Dictionary.Add throws
        // ArgumentException for a key already present, so each format may appear only once. Each
        // factory call returns a new object, so Pdf and Xps, for example, get two separate
        // PdfPageLoader instances.
        this.handlers.Add(DocumentFormat.Pdf, this.CreatePdfLoader());
        this.handlers.Add(DocumentFormat.Xps, this.CreatePdfLoader());
        this.handlers.Add(DocumentFormat.Epub, this.CreatePdfLoader());
        this.handlers.Add(DocumentFormat.Ps, this.CreatePdfLoader());
        // Tex is the only format served by the plain StreamLoader.
        this.handlers.Add(DocumentFormat.Tex, this.CreateStreamLoader());
        // The nine formats from Doc to Ott get PageSetBuilder, and the five that follow join them.
        this.handlers.Add(DocumentFormat.Doc, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Docm, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Docx, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Dot, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Dotm, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Dotx, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Rtf, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Odt, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Ott, this.CreateWordsLoader());
        // Html, Mht and the text formats Txt, Csv and Garvira use the same builder as word processing
        // documents.
        this.handlers.Add(DocumentFormat.Html, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Mht, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Txt, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Csv, this.CreateWordsLoader());
        this.handlers.Add(DocumentFormat.Garvira, this.CreateWordsLoader());
        // The nine spreadsheet formats, Xls to Xlam, all get ExcelPageLoader.
        this.handlers.Add(DocumentFormat.Xls, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Xlsx, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Xlsm, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Xlsb, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Ods, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Xltm, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Xltx, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Xlt, this.CreateSpreadsheetLoader());
        this.handlers.Add(DocumentFormat.Xlam, this.CreateSpreadsheetLoader());
        // The eight presentation formats, Odp and Otp included, map to PresentationPageLoader.
        this.handlers.Add(DocumentFormat.Ppt, this.CreatePresentationLoader());
        this.handlers.Add(DocumentFormat.Pptx, this.CreatePresentationLoader());
        this.handlers.Add(DocumentFormat.Pps, this.CreatePresentationLoader());
        this.handlers.Add(DocumentFormat.Ppsx, this.CreatePresentationLoader());
        this.handlers.Add(DocumentFormat.Odp, this.CreatePresentationLoader());
        this.handlers.Add(DocumentFormat.Otp, this.CreatePresentationLoader());
        this.handlers.Add(DocumentFormat.Pptm, this.CreatePresentationLoader());
        this.handlers.Add(DocumentFormat.Ppsm, this.CreatePresentationLoader());
        // All ten diagram formats get DiagramPageLoader.
        this.handlers.Add(DocumentFormat.Vsd, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vsdx, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vsdm, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vssx, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vssm, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vtx, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vstm, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vdx, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vstx, this.CreateDiagramLoader());
        this.handlers.Add(DocumentFormat.Vsx, this.CreateDiagramLoader());
        // One is the only format using PageInfoLoader.
        this.handlers.Add(DocumentFormat.One, this.CreateNoteLoader());
        this.handlers.Add(DocumentFormat.Bmp, this.CreateImageLoader());
        this.handlers.Add(DocumentFormat.Png, this.CreateImageLoader());
        this.handlers.Add(DocumentFormat.Jpg, this.CreateImageLoader());
        this.handlers.Add(DocumentFormat.Jpeg, this.CreateImageLoader());
        this.handlers.Add(DocumentFormat.Gif, this.CreateImageLoader());
        // Tif and Tiff are kept apart from the other images and use TiffPageLoader instead of
        // ImagePageLoader.
        this.handlers.Add(DocumentFormat.Tif, CreateTiffLoader());
        this.handlers.Add(DocumentFormat.Tiff, CreateTiffLoader());
        this.handlers.Add(DocumentFormat.Svg, this.CreateImageLoader());
        this.handlers.Add(DocumentFormat.Svgz, this.CreateImageLoader());
        this.handlers.Add(DocumentFormat.Emf, this.CreateImageLoader());
        this.handlers.Add(DocumentFormat.Emz, this.CreateImageLoader());
        // The six archive formats share the PageSequenceBuilder type, each with its own instance.
        this.handlers.Add(DocumentFormat.Zip, CreateArchiveLoader());
        this.handlers.Add(DocumentFormat.Gz, CreateArchiveLoader());
        this.handlers.Add(DocumentFormat.SevenZ, CreateArchiveLoader());
        this.handlers.Add(DocumentFormat.Tar, CreateArchiveLoader());
        this.handlers.Add(DocumentFormat.Rar, CreateArchiveLoader());
        this.handlers.Add(DocumentFormat.Bz2, CreateArchiveLoader());
        // Wav and Mp3 are mapped to LicensedMergeFactory.
        this.handlers.Add(DocumentFormat.Wav, CreateAudioLoader());
        this.handlers.Add(DocumentFormat.Mp3, CreateAudioLoader());
    }

    /// <summary>
    /// Gets the loader for the document format.
    /// </summary>
    /// <param name="format">Document format</param>
    /// <returns>Implementation of required loader</returns>
    public IStreamLoader GetHandler(DocumentFormat format)
    {
        // The ContainsKey check runs before the indexer, which would otherwise throw
        // KeyNotFoundException. The message names the format through string.Format.
        if (!this.handlers.ContainsKey(format))
        {
            throw new global::GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Requested document operation for '{0}' document type is not supported", format));
        }

        // Returns the stored instance, so repeated requests for one format share the same loader
        // object.
        return this.handlers[format];
    }

    private IStreamLoader CreateImageLoader()
    {
        return new ImagePageLoader();
    }

    private static IStreamLoader CreateArchiveLoader()
    {
        return new PageSequenceBuilder();
    }

    private static IStreamLoader CreateTiffLoader()
    {
        return new TiffPageLoader();
    }

    private IStreamLoader CreatePdfLoader()
    {
        return new PdfPageLoader();
    }

    private IStreamLoader CreateWordsLoader()
    {
        return new PageSetBuilder();
    }

    private IStreamLoader CreatePresentationLoader()
    {
        return new PresentationPageLoader();
    }

    private IStreamLoader CreateSpreadsheetLoader()
    {
        return new ExcelPageLoader();
    }

    private IStreamLoader CreateDiagramLoader()
    {
        return new DiagramPageLoader();
    }

    private IStreamLoader CreateNoteLoader()
    {
        return new PageInfoLoader();
    }

    private static IStreamLoader CreateAudioLoader()
    {
        return new LicensedMergeFactory();
    }

    private IStreamLoader CreateStreamLoader()
    {
        return new StreamLoader();
    }
}
