/*
 * Keeps each stream handed to it, with its page number and resource, and gives each one back
 * through the ReleaseResourceStream delegate on Dispose. FindCssStream returns the first
 * stylesheet stream in insertion order and throws once the holder is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

/// <summary>
/// Represents resource manager to auto release resources.
/// </summary>
sealed class ResourceHolder : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ReleaseResourceStream releaseResourceStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<ResourceEntry> entries = new List<ResourceEntry>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;
    /// <summary>
    /// Initializes a new instance of the <see cref="ResourceHolder"/> class.
    /// </summary>
    /// <param name="resourceStreamFactory"></param>
    public ResourceHolder(ReleaseResourceStream resourceStreamFactory)
    {
        releaseResourceStream = resourceStreamFactory;
    }
    /// <summary>
    /// Returns a CSS stream.
    /// </summary>
    /// <returns>Returns a CSS stream; otherwise, null.</returns>
    internal Stream FindCssStream()
    {
        ResourceEntry entry; Stream value = default;
        if (disposed)
        {
            throw new ObjectDisposedException("ResourceHolder");
        }
        foreach (ResourceEntry item in this.entries)
        {
            entry = item;

            // Matching is by file-name suffix, ignoring case, so "STYLE.CSS" counts. The stream
            // returned is the same object later passed to the delegate, and an empty list gives
            // null.
            if (!entry.GetResource().FileName.EndsWith(".css", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            var stream = entry.GetContentStream();
            value = stream;
            return value;
        }
        return null;
    }
    /// <inheritdoc />
    public void Dispose()
    {
        ResourceEntry entry;
        if (this.disposed == false)
        {
            // The flag is set before releasing, so a repeat call, even one made from inside the
            // delegate, does nothing.
            disposed = true;
                foreach (ResourceEntry item in this.entries)
                {
            entry = item;
                    // Entries are released in insertion order, each with the page number and
                    // resource it was added with.
                    this.releaseResourceStream(entry.GetPageNumber(), entry.GetResource(), entry.GetContentStream());
                }
            // Clearing drops the holder's references once every entry has been released.
            entries.Clear();
        }
    }
    /// <summary>
    /// Adds specific resource for the further releasing.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="resource">The resource.</param>
    /// <param name="contentStream">The resource content stream.</param>
    public void AddResource(int pageNumber, Resource resource, Stream contentStream)
    {
        // Duplicates are not checked, so a stream added twice is released twice.
        entries.Add(new ResourceEntry(pageNumber, resource, contentStream));
    }
    private sealed class ResourceEntry
    {
        private readonly int pageNumber;
        private readonly Resource resource;
        private readonly Stream contentStream;
        public ResourceEntry(int pageNumber, Resource resource, Stream contentStream)
        {
            this.pageNumber = pageNumber;
            this.resource = resource;
            this.contentStream = contentStream;
        }
        public int GetPageNumber()
        {
            return pageNumber;
        }
        public Resource GetResource()
        {
            return resource;
        }
        public Stream GetContentStream()
        {
            return contentStream;
        }
    }
}
