using GalnoRas.Viewer.Results;
using GalnoRas.Viewer.Options;

/// <summary>
/// Provides methods for work with live document preview.
/// </summary>
internal sealed class PdfViewAdapter
{
    private readonly ViewerDocument _view;

    internal PdfViewAdapter(ViewerDocument view)
    {
        _view = view;
    }

    /// <summary>
    /// Gets the view object.
    /// </summary>
    public ViewerDocument GetSource() { return _view; }

    /// <summary>
    /// Renders the document in pdf format
    /// </summary>
    public void RenderPdf(PdfViewOptions pdfViewOptions)
    {
        // Every call goes through GetViewer() on the wrapped document, so all renders use that
        // document's viewer.
        _view.GetViewer().View(pdfViewOptions);
    }

    /// <summary>
    /// Renders the given pages in pdf format
    /// </summary>
    public void RenderPdf(PdfViewOptions pdfViewOptions, int[] pages)
    {
        // Only the page numbers listed in pages are rendered.
        _view.GetViewer().View(pdfViewOptions, pages);
    }

    /// <summary>
    /// Gets the pdf view information.
    /// </summary>
    public ViewInfo GetViewInfo3()
    {
        // Uses the default pdf view info options. GetViewInfo2 builds them from the given options
        // instead, so the two can differ when those options change the output.
        return _view.GetViewer().GetViewInfo(ViewInfoOptions.ForPdfView());
    }

    /// <summary>
    /// Gets the pdf view information.
    /// </summary>
    public ViewInfo GetViewInfo2(PdfViewOptions pdfViewOptions)
    {
        return _view.GetViewer().GetViewInfo(ViewInfoOptions.FromPdfViewOptions(pdfViewOptions));
    }
}
