/*
 * A no-op resource stream factory shared through one static instance. Every resource yields an
 * empty stream and an empty URL, and releasing a stream does nothing.
 */
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class EmptyResourceStreamFactory : IResourceStreamFactory
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly EmptyResourceStreamFactory Instance = new EmptyResourceStreamFactory();

    public Stream CreateResourceStream(int pageNumber, Resource resource) => Stream.Null;

    public string CreateResourceUrl(int pageNumber, Resource resource) => string.Empty;

    public void ReleaseResourceStream(int pageNumber, Resource resource, Stream stream)
    {
    }
}
