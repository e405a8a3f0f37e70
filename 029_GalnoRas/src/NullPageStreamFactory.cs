/*
 * Singleton factory that returns Stream.Null for every page number and ignores releases, so any
 * page output written through it is discarded.
 */
using System.IO;
using GalnoRas.Viewer.Interfaces;

internal sealed class NullPageStreamFactory : IPageStreamFactory
{
    private NullPageStreamFactory(){}

    public static readonly NullPageStreamFactory Instance = new NullPageStreamFactory();

    public Stream CreatePageStream(int pageNumber)
    {
        return Stream.Null;
    }

    public void ReleasePageStream(int pageNumber, Stream stream)
    {
    }
}
