/*
 * Adapts a pair of delegates to IPageStreamFactory, forwarding each call with its arguments
 * unchanged. Neither delegate is checked, so a null one fails only when its method is called.
 */
using System.IO;
using GalnoRas.Viewer.Interfaces;

internal sealed class PageStreamFactory2 : IPageStreamFactory
{
    private readonly CreatePageStream createPageStream;
    private readonly ReleasePageStream releasePageStream;

    public PageStreamFactory2(CreatePageStream createStream, ReleasePageStream releaseStream)
    {
        createPageStream = createStream;
        releasePageStream = releaseStream;
    }

    public Stream CreatePageStream(int pageNumber)
    {
        return createPageStream(pageNumber);
    }

    public void ReleasePageStream(int pageNumber, Stream pageStream)
    {
        releasePageStream(pageNumber, pageStream);
    }
}
