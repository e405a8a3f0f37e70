/*
 * Maps each supported DocumentFormat to the IStreamWriter that handles its security operations.
 * The constructor fills the dictionary through OnReset, and GetHandler returns the stored
 * instance, so every lookup for one format gets the same object. Word-processing formats share one
 * handler type, as do spreadsheet formats and presentation formats. PDF and One have handlers of
 * their own, and the remaining formats get UnsupportedPasswordHandler.
 */
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Merger.Exceptions;

internal sealed class SecurityHandlerRegistry : ResetBase
{
    /// <summary>
    /// Each entry gets its own new handler object, so Doc and Docx, for instance, never share an
    /// instance even though their handler type is the same.
    /// </summary>
    private readonly IDictionary<DocumentFormat, IStreamWriter> providers = new Dictionary<DocumentFormat, IStreamWriter>();

    public SecurityHandlerRegistry()
    {
        OnReset();
    }

    /// <summary>
    /// Uses Add, which throws ArgumentException for a key already present, so the dictionary must
    /// be empty each time this runs.
    /// </summary>
    protected override void OnReset()
    {
        this.providers.Add(DocumentFormat.Pdf, CreatePdfSecurity());
        this.providers.Add(DocumentFormat.Tex, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Xps, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Epub, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Doc, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Docm, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Docx, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Dot, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Dotm, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Dotx, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Txt, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Rtf, CreateDefaultSecurity());
        // Odt and Ott go to the Word handler, whereas Ods, Odp and Otp fall back to the default
        // handler.
        this.providers.Add(DocumentFormat.Odt, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Ott, CreateWordSecurity());
        this.providers.Add(DocumentFormat.Html, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Mht, CreateDefaultSecurity());
        // Excel formats, Xlam included, use WorkbookOpener; Csv and Ods in this block do not.
        this.providers.Add(DocumentFormat.Xls, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Xlsx, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Xlsm, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Xlsb, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Xltm, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Xltx, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Xlt, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Csv, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Ods, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Xlam, CreateCellsSecurity());
        this.providers.Add(DocumentFormat.Ppt, CreateSlidesSecurity());
        this.providers.Add(DocumentFormat.Pptx, CreateSlidesSecurity());
        this.providers.Add(DocumentFormat.Pps, CreateSlidesSecurity());
        this.providers.Add(DocumentFormat.Ppsx, CreateSlidesSecurity());
        this.providers.Add(DocumentFormat.Odp, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Otp, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Pptm, CreateSlidesSecurity());
        this.providers.Add(DocumentFormat.Ppsm, CreateSlidesSecurity());
        // All the formats from Vsd to Vsx fall back to the default handler.
        this.providers.Add(DocumentFormat.Vsd, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vsdx, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vsdm, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vssx, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vssm, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vtx, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vstm, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vdx, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vstx, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.Vsx, CreateDefaultSecurity());
        this.providers.Add(DocumentFormat.One, CreateOneSecurity());
    }

    public IStreamWriter GetHandler(DocumentFormat type)
    {
        // A format with no entry fails with FileTypeNotSupportedException naming the format,
        // instead of the dictionary's KeyNotFoundException.
        if(!this.providers.ContainsKey(type))
        {
            throw new FileTypeNotSupportedException(string.Format("Requested security operation for '{0}' document type is not supported", type));
        }
        return this.providers[type];
    }

    private IStreamWriter CreatePdfSecurity()
    {
        return new PdfSecurityProcessor();
    }

    private IStreamWriter CreateWordSecurity()
    {
        return new WordsStreamConverter();
    }

    private IStreamWriter CreateSlidesSecurity()
    {
        return new PresentationProtector();
    }

    private IStreamWriter CreateCellsSecurity()
    {
        return new WorkbookOpener();
    }

    private IStreamWriter CreateOneSecurity()
    {
        return new NoteConverter();
    }

    /// <summary>
    /// These formats are registered, so GetHandler returns a handler for them instead of throwing.
    /// </summary>
    private IStreamWriter CreateDefaultSecurity()
    {
        return new UnsupportedPasswordHandler();
    }
}
