/*
 * Page stream factory that stores nothing: every page gets Stream.Null, releasing does nothing,
 * and the stateless shared Instance can serve every caller.
 */
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Interfaces;

#pragma warning disable 1591

internal sealed class NullPageStreamFactory : IPageStreamFactory
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly NullPageStreamFactory Instance = new NullPageStreamFactory();

    public Stream CreatePageStream(int pageNumber)
    {
        return Stream.Null;
    }

    public void ReleasePageStream(int pageNumber, Stream pageStream)
    {
    }
}
