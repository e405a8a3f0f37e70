/*
 * Maps each DocumentFormat to the object that swaps its pages, and hands that object out through
 * GetFactory. The table is filled by OnReset, which the constructor calls. PDF-like formats (Pdf,
 * Xps, Tex, Epub) get PdfPageSwapper, and word-processing and HTML formats get PageLayoutMerger.
 * Spreadsheets get ikr, presentations SlideSwapper, Visio diagrams VisioPageExtractor, and One
 * gets NotePageReorderer. Txt and Csv get PageSwapUnsupportedHandler. A format not in the table
 * makes GetFactory throw FileTypeNotSupportedException.
 */
using System.Collections.Generic;
using GalnoRas.Merger.Exceptions;

internal sealed class SwapPageFactory : ResetBase
{
    private readonly IDictionary<DocumentFormat, IStreamTransform2> swappers = new Dictionary<DocumentFormat, IStreamTransform2>();

    public SwapPageFactory()
    {
        // OnReset fills the table with Dictionary.Add, so running it again while the entries are
        // still present throws ArgumentException on the first duplicate key, Pdf.
        OnReset();
    }

    protected override void OnReset()
    {
        // Each Create method returns a new instance, so every format gets its own swapper object
        // and none are shared between formats.
        swappers.Add(DocumentFormat.Pdf, CreatePdfSwapper());
        swappers.Add(DocumentFormat.Xps, CreatePdfSwapper());
        swappers.Add(DocumentFormat.Tex, CreatePdfSwapper());
        swappers.Add(DocumentFormat.Epub, CreatePdfSwapper());
        swappers.Add(DocumentFormat.Doc, CreateWordSwapper());
        swappers.Add(DocumentFormat.Docm, CreateWordSwapper());
        swappers.Add(DocumentFormat.Docx, CreateWordSwapper());
        swappers.Add(DocumentFormat.Dot, CreateWordSwapper());
        swappers.Add(DocumentFormat.Dotm, CreateWordSwapper());
        swappers.Add(DocumentFormat.Dotx, CreateWordSwapper());
        swappers.Add(DocumentFormat.Rtf, CreateWordSwapper());
        swappers.Add(DocumentFormat.Odt, CreateWordSwapper());
        swappers.Add(DocumentFormat.Ott, CreateWordSwapper());
        swappers.Add(DocumentFormat.Html, CreateWordSwapper());
        swappers.Add(DocumentFormat.Mht, CreateWordSwapper());
        // Txt is registered with an unsupported-operation handler rather than left out, so
        // GetFactory returns that handler instead of throwing. Csv below is handled the same way.
        swappers.Add(DocumentFormat.Txt, CreateUnsupportedHandler());
        swappers.Add(DocumentFormat.Xls, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Xlsx, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Xlsm, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Xlsb, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Ods, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Csv, CreateUnsupportedHandler());
        swappers.Add(DocumentFormat.Xltm, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Xltx, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Xlt, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Xlam, CreateSpreadsheetSwapper());
        swappers.Add(DocumentFormat.Ppt, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Pptx, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Pps, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Ppsx, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Odp, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Otp, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Pptm, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Ppsm, CreateSlideSwapper());
        swappers.Add(DocumentFormat.Vsd, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vsdx, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vsdm, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vssx, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vssm, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vtx, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vstm, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vdx, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vstx, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.Vsx, CreateDiagramSwapper());
        swappers.Add(DocumentFormat.One, CreateNoteSwapper());
    }

    public IStreamTransform2 GetFactory(DocumentFormat format)
    {
        // ContainsKey guards the indexer, which would otherwise throw KeyNotFoundException. The
        // message shows the format through its string form.
        if (!swappers.ContainsKey(format))
        {
            throw new FileTypeNotSupportedException(string.Format("Requested swap pages operation for '{0}' document type is not supported", format));
        }
        return swappers[format];
    }

    private IStreamTransform2 CreatePdfSwapper()
    {
        return new PdfPageSwapper();
    }

    private IStreamTransform2 CreateWordSwapper()
    {
        return new PageLayoutMerger();
    }

    private IStreamTransform2 CreateSlideSwapper()
    {
        return new SlideSwapper();
    }

    private IStreamTransform2 CreateSpreadsheetSwapper()
    {
        return new ikr();
    }

    private IStreamTransform2 CreateDiagramSwapper()
    {
        return new VisioPageExtractor();
    }

    private IStreamTransform2 CreateNoteSwapper()
    {
        return new NotePageReorderer();
    }

    private IStreamTransform2 CreateUnsupportedHandler()
    {
        return new PageSwapUnsupportedHandler();
    }
}
