namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Gets notification for each rendered preview pages.
    /// </summary>
    /// <param name="info">The <see cref="PageRenderInfo" /> object containing informatioin about a rendered page.</param>
    public delegate void PreviewPageRender(PageRenderInfo info);
}
