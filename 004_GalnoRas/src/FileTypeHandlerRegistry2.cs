#region Namespaces

using System.Collections.Generic;

#endregion

/// <summary>
/// Registry that defines the page removal handler for each 
/// supported document format.
/// </summary>
internal sealed class FileTypeHandlerRegistry2 : ResetBase
{
    /// <summary>
    /// Storage for mapping between document format and handler.
    /// </summary>
    private readonly IDictionary<DocumentFormat, FormatHandler> conversionConfigMapping = new Dictionary<DocumentFormat, FormatHandler>();

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTypeHandlerRegistry2"/> class.
    /// </summary>
    public FileTypeHandlerRegistry2()
    {
        // The map is filled once during construction through the reset hook.
        this.OnReset();
    }

    /// <summary>
    /// Creates the mapping between DocumentFormat and FormatHandler.
    /// </summary>
    protected override void OnReset()
    {
        // Dictionary.Add throws on a key already present. This method therefore expects an empty
        // map, and each format may be listed only once.
        this.conversionConfigMapping.Add(DocumentFormat.Pdf, this.GetPdfHandler());
        // Each Get...Handler call builds a new object, so Pdf, Xps, Epub and Ps each hold their
        // own PdfPageDeleter rather than one shared instance.
        this.conversionConfigMapping.Add(DocumentFormat.Xps, this.GetPdfHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Epub, this.GetPdfHandler());
        // Tex sits among the PDF-like entries but is handled as text.
        this.conversionConfigMapping.Add(DocumentFormat.Tex, this.GetTextHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Ps, this.GetPdfHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Doc, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Docm, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Docx, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Dot, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Dotm, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Dotx, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Rtf, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Odt, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Ott, this.GetWordProcessingHandler());
        // Html and Mht are treated as word-processing documents, not as text.
        this.conversionConfigMapping.Add(DocumentFormat.Html, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Mht, this.GetWordProcessingHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Txt, this.GetTextHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Csv, this.GetTextHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Garvira, this.GetTextHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xls, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xlsx, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xlsm, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xlsb, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Ods, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xltm, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xltx, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xlt, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Xlam, this.GetSpreadsheetHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Ppt, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Pptx, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Pps, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Ppsx, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Odp, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Otp, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Pptm, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Ppsm, this.GetPresentationHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vsd, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vsdx, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vsdm, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vssx, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vssm, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vtx, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vstm, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vdx, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vstx, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.Vsx, this.GetDiagramHandler());
        this.conversionConfigMapping.Add(DocumentFormat.One, this.GetNoteHandler());
    }

    #region Methods

    /// <summary>
    /// Gets the handler.
    /// </summary>
    /// <param name="fileType">
    /// The file type.
    /// </param>
    /// <returns>
    /// The FormatHandler.
    /// </returns>
    /// <exception cref="GalnoRas.Merger.Exceptions.FileTypeNotSupportedException">
    /// The document format is not supported.
    /// </exception>
    public FormatHandler GetHandler(DocumentFormat fileType)
    {
        // Any format not listed in OnReset ends here. The exception message includes the format's
        // ToString() value.
        if (!this.conversionConfigMapping.ContainsKey(fileType))
        {
            throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Requested remove operation for '{0}' document type is not supported", fileType));
}

        // The same handler object is returned for every request of a given format, so handlers are
        // reused across calls.
        return this.conversionConfigMapping[fileType];
    }

    /// <summary>
    /// Creates the handler for Pdf-like documents.
    /// </summary> 
    /// <returns>Returns a PdfPageDeleter instance.</returns>
    private FormatHandler GetPdfHandler()
    {
        // A new instance is created per call, so no handler state is shared between formats.
        return new PdfPageDeleter();
    }

    /// <summary>
    /// Creates the handler for word processing documents.
    /// </summary> 
    /// <returns>Returns a DocumentMerger2 instance.</returns>
    private FormatHandler GetWordProcessingHandler()
    {
        return new DocumentMerger2();
    }

    /// <summary>
    /// Creates the handler for presentations.
    /// </summary> 
    /// <returns>Returns a SlideDeleter instance.</returns>
    private FormatHandler GetPresentationHandler()
    {
        return new SlideDeleter();
    }

    /// <summary>
    /// Creates the handler for spreadsheets.
    /// </summary> 
    /// <returns>Returns a WorkbookSheetTrimmer instance.</returns>
    private FormatHandler GetSpreadsheetHandler()
    {
        return new WorkbookSheetTrimmer();
    }

    /// <summary>
    /// Creates the handler for diagrams.
    /// </summary> 
    /// <returns>Returns a PageRemover2 instance.</returns>
    private FormatHandler GetDiagramHandler()
    {
        return new PageRemover2();
    }

    /// <summary>
    /// Creates the handler for notes.
    /// </summary> 
    /// <returns>Returns a NotePageExtractor instance.</returns>
    private FormatHandler GetNoteHandler()
    {
        return new NotePageExtractor();
    }

    /// <summary>
    /// Creates the handler for text documents.
    /// </summary> 
    /// <returns>Returns a PageRemover instance.</returns>
    private FormatHandler GetTextHandler()
    {
        return new PageRemover();
    }
    #endregion
}
