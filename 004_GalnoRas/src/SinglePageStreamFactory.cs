/*
 * Serves one stream for every page. CreatePageStream ignores the page number and returns the
 * source stream, and ReleasePageStream does nothing, so the stream's owner must dispose it.
 */
using System.IO;

internal sealed class SinglePageStreamFactory : GalnoRas.Viewer.Interfaces.IPageStreamFactory
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Stream sourceStream;

    public SinglePageStreamFactory(Stream stream)
    {
        sourceStream = stream;
    }

    public Stream GetSourceStream()
    {
        return sourceStream;
    }

    public Stream CreatePageStream(int pageNumber)
    {
        return GetSourceStream();
    }

    public void ReleasePageStream(int pageNumber, Stream stream)
    {
    }
}
