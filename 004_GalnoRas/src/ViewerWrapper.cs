/*
 * Renders a wrapped viewer document to JPG or PNG images, and reports view information for those
 * formats. Each call fetches the viewer from the document afresh. The overloads that take page
 * numbers render only those pages. The view info methods without options use the format's default
 * info options. The others derive the info options from the given view options.
 */
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Renders pages of a viewer document to images.
/// </summary>
internal sealed class ViewerWrapper
{
    private readonly ViewerDocument viewerDocument;

    /// <summary>
    /// The document is stored as given, with no null check, so the first render or info call would
    /// fail on null.
    /// </summary>
    internal ViewerWrapper(ViewerDocument viewerDocument)
    {
        this.viewerDocument = viewerDocument;
    }

    public ViewerDocument GetViewer()
    {
        return this.viewerDocument;
    }

    public void RenderJpg(JpgViewOptions options)
    {
        this.viewerDocument.GetViewer().View(options);
    }

    public void RenderJpgPages(JpgViewOptions options, int[] pageNumbers)
    {
        // Only the listed page numbers are rendered with these options.
        this.viewerDocument.GetViewer().View(options, pageNumbers);
    }

    public void RenderPng(PngViewOptions options)
    {
        this.viewerDocument.GetViewer().View(options);
    }

    public void RenderPngPages(PngViewOptions options, int[] pageNumbers)
    {
        this.viewerDocument.GetViewer().View(options, pageNumbers);
    }

    public ViewInfo GetJpgViewInfo()
    {
        return this.viewerDocument.GetViewer().GetViewInfo(ViewInfoOptions.ForJpgView());
    }

    public ViewInfo GetJpgViewInfo(JpgViewOptions options)
    {
        // The info options are derived from the JPG view options, so the info reflects the same
        // settings a render would use.
        return this.viewerDocument.GetViewer().GetViewInfo(ViewInfoOptions.FromJpgViewOptions(options));
    }

    public ViewInfo GetPngViewInfo()
    {
        return this.viewerDocument.GetViewer().GetViewInfo(ViewInfoOptions.ForPngView());
    }

    public ViewInfo GetPngViewInfo(PngViewOptions options)
    {
        return this.viewerDocument.GetViewer().GetViewInfo(ViewInfoOptions.FromPngViewOptions(options));
    }
}
