/*
 * Adapts three caller-supplied delegates to IResourceStreamFactory. Each interface method forwards
 * its page number, resource and, for release, the stream unchanged to the matching delegate and
 * returns that delegate's result. The factory keeps no other state, so creating, naming and
 * releasing resource streams is left entirely to the delegates.
 */
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class ResourceStreamFactory : IResourceStreamFactory
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CreateResourceStream createResourceStream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ReleaseResourceStream releaseResourceStream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CreateResourceUrl createResourceUrl;

    public ResourceStreamFactory(CreateResourceStream createStream, ReleaseResourceStream releaseStream, CreateResourceUrl createUrl)
    {
        createResourceStream = createStream;
        releaseResourceStream = releaseStream;
        createResourceUrl = createUrl;
    }

    public Stream CreateResourceStream(int pageNumber, Resource resource)
    {
        return createResourceStream(pageNumber, resource);
    }

    public string CreateResourceUrl(int pageNumber, Resource resource)
    {
        return createResourceUrl(pageNumber, resource);
    }

    public void ReleaseResourceStream(int pageNumber, Resource resource, Stream stream)
    {
        releaseResourceStream(pageNumber, resource, stream);
    }
}
