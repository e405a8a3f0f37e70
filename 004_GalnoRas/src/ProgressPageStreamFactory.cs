/// <summary>
/// Wraps another page stream factory and passes stream creation through unchanged. On release, it
/// reports the page stream's Length to the progress handler before handing the stream back to the
/// wrapped factory, so the length is read while the stream is still held.
/// </summary>
internal sealed class ProgressPageStreamFactory : ProgressReporter, GalnoRas.Viewer.Interfaces.IPageStreamFactory
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Viewer.Interfaces.IPageStreamFactory pageStreamFactory;

    public ProgressPageStreamFactory(GalnoRas.Viewer.Interfaces.IPageStreamFactory pageStreamFactory, System.Action<long> pageConversionHandler)
        : base(pageConversionHandler)
    {
        this.pageStreamFactory = pageStreamFactory;
    }

    public System.IO.Stream CreatePageStream(int pageNumber)
    {
        return pageStreamFactory.CreatePageStream(pageNumber);
    }

    public void ReleasePageStream(int pageNumber, System.IO.Stream pageStream)
    {
        Report(pageStream.Length);
        pageStreamFactory.ReleasePageStream(pageNumber, pageStream);
    }
}
