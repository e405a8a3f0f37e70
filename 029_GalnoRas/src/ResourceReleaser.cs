/*
 * Collects page, resource and stream triples and, on the first Dispose, passes each one to the
 * release callback in the order added, then clears the list.
 */
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Collects resource streams and hands them to a release callback when disposed.
/// </summary>
internal sealed partial class ResourceReleaser : System.IDisposable
{
    private readonly ReleaseResourceStream _invoker;

    private bool _disposed;

    private readonly List<StoredResource> _resources = new List<StoredResource>();

    public ResourceReleaser(ReleaseResourceStream invoker)
    {
        this._invoker = invoker;
    }

    /// <summary>
    /// Returns the stream of the first added resource whose file name ends with the looked-up
    /// suffix, ignoring case, or null when none matches; throws after disposal.
    /// </summary>
    internal Stream GetPrimaryStream()
    {
        if (this._disposed)
            throw new System.ObjectDisposedException(StringTable.Lookup(678684628));
        foreach (var desc in _resources)
        {
            if (!desc.GetResource().FileName.EndsWith(StringTable.Lookup(678503570), System.StringComparison.OrdinalIgnoreCase))
                continue;
            return desc.GetStream();
        }
        return null;
    }

    #region IDisposable Members

    public void Dispose()
    {
        if (this._disposed)
            return;
        // Set before the callbacks run, so a callback that calls Dispose again returns at once.
        _disposed = true;

        foreach (var desc in this._resources)
        {
            _invoker(desc.GetPage(), desc.GetResource(), desc.GetStream());
        }

        // The callback receives the streams; this class does not close them itself.
        this._resources.Clear();
    }

    #endregion

    public void AddEntry(int page, Resource resource, Stream stream)
    {
        this._resources.Add(new StoredResource(page, resource, stream));
    }

    private sealed partial class StoredResource
    {
        private readonly int _page;
        private readonly Resource _resource;
        private readonly Stream _stream;

        public StoredResource(int page, Resource resource, Stream resourceStream)
        {
            this._page = page;
            this._resource = resource;
            this._stream = resourceStream;
        }
    }
}
