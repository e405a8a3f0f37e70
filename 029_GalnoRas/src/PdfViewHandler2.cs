/*
 * Forwards PDF viewing requests to the wrapped viewer's inner viewer, either for all pages or for
 * chosen page numbers, and asks it for view info built from default PDF settings or from given
 * options.
 */
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class PdfViewHandler2
{
	private readonly DocumentViewer viewer;

	internal PdfViewHandler2(DocumentViewer documentViewer)
	{
		viewer = documentViewer;
	}

	public DocumentViewer GetViewer()
	{
		return viewer;
	}

	public void ViewPdf(PdfViewOptions options)
	{
		viewer.GetViewer().View(options);
	}

	public void ViewPdfPages(PdfViewOptions options, int[] pageNumbers)
	{
		viewer.GetViewer().View(options, pageNumbers);
	}

	public ViewInfo GetPdfViewInfo()
	{
		return viewer.GetViewer().GetViewInfo(ViewInfoOptions.ForPdfView());
	}

	public ViewInfo GetPdfViewInfoFor(PdfViewOptions options)
	{
		return viewer.GetViewer().GetViewInfo(ViewInfoOptions.FromPdfViewOptions(options));
	}
}
