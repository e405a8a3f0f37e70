/*
 * Holds a document's source buffer and writes the document's content, produced by the subclass's
 * WriteContent, to streams, files or back into that source. Every save path ends in SaveToStream,
 * which resolves a StreamHandle, locks on it, runs WriteContent and then raises the static
 * stream-written and progress callbacks that all instances share. AcquireAccess and ReleaseAccess
 * form a busy/exclusive gate built on two manual-reset events. A caller that took exclusive access
 * must release it with exclusive set to true, or ExclusiveEvent stays reset for other threads.
 */
using System;
using System.IO;

[ArrayLayout(ClassKind.Abstract)]
internal abstract partial class DocumentBase : DisposableBase
{
    internal static readonly object StaticSyncRoot = new object();
    [Length]
    internal long WrittenByteCount;
    internal bool IsBusy;
    internal int Revision;
    [Length]
    internal bool HoldsExclusiveAccess;
    [Length]
    private ByteBuffer source;
    [Length]
    private bool notificationsSuppressed;
    /// <summary>
    /// Static, so handlers registered once fire for saves of every document instance.
    /// </summary>
    private static ProgressHandler progressHandlers;
    private static StreamWrittenHandler streamWrittenHandlers;
    protected abstract void WriteContent(Stream stream);
    /// <summary>
    /// Starts signaled; AcquireAccess resets it when it claims the busy flag and ReleaseAccess sets
    /// it again.
    /// </summary>
    internal readonly System.Threading.ManualResetEvent BusyEvent = new System.Threading.ManualResetEvent(true);
    /// <summary>
    /// Starts signaled and is reset while a thread holds exclusive access, making other threads
    /// wait at the start of AcquireAccess.
    /// </summary>
    internal readonly System.Threading.ManualResetEvent ExclusiveEvent = new System.Threading.ManualResetEvent(true);
    internal object SaveLock = new object();
    internal object MetadataLock = new object();
    /// <summary>
    /// Only meaningful while HoldsExclusiveAccess is true; compared with the calling thread's
    /// managed id.
    /// </summary>
    private int exclusiveOwnerThreadId;
    [Length]
    protected int WaitTimeout = 5000;
    [ConstructorMarker]
    protected DocumentBase()
    {
    }
    internal delegate void StreamWrittenHandler(ref long byteCount, Stream stream);
    internal static void AddStreamWrittenCallback(StreamWrittenHandler handler)
    {
        lock (StaticSyncRoot)
        {
            // Delegate.Combine keeps duplicates, so registering the same handler twice makes it
            // run twice per save.
            DocumentBase.streamWrittenHandlers = (StreamWrittenHandler)Delegate.Combine(DocumentBase.streamWrittenHandlers, handler);
        }
    }
    internal static void RemoveStreamWrittenCallback(StreamWrittenHandler handler)
    {
        lock (StaticSyncRoot)
        {
            // Delegate.Remove drops the last matching entry and leaves the list unchanged when the
            // handler was never added.
            DocumentBase.streamWrittenHandlers = (StreamWrittenHandler)Delegate.Remove(DocumentBase.streamWrittenHandlers, handler);
        }
    }
    internal delegate void ProgressHandler(int count = 1);
    internal static void AddProgressCallback(ProgressHandler handler)
    {
        lock (StaticSyncRoot)
        {
            DocumentBase.progressHandlers = (ProgressHandler)Delegate.Combine(DocumentBase.progressHandlers, handler);
        }
    }
    internal static void RemoveProgressCallback(ProgressHandler handler)
    {
        lock (StaticSyncRoot)
        {
            DocumentBase.progressHandlers = (ProgressHandler)Delegate.Remove(DocumentBase.progressHandlers, handler);
        }
    }
    /// <summary>
    /// Returns the current source buffer, which is null until SetSource has run.
    /// </summary>
    public new ByteBuffer IsDisposed()
    {
        return this.source;
    }
    internal void SetSource(ByteBuffer value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596716067));
        }
        try
        {
            // The new source is assigned in the finally block, so it takes effect even if the hook
            // or the pool call on the old source throws.
            this.OnSourceChanging(value);
            ((ResourcePool)ResourcePool.d()).d(this.source);
        }
        finally
        {
            this.source = value;
        }
    }
    internal string GetSourcePath()
    {
        string path = string.Empty;
        // Only a TempFileStream source has a path; any other source yields an empty string.
        if (this.source is TempFileStream)
        {
            path = (this.source as TempFileStream).GetFilePath();
        }
        return path;
    }
    internal bool AreNotificationsSuppressed()
    {
        return this.notificationsSuppressed;
    }
    internal void SetNotificationsSuppressed(bool suppressed)
    {
        this.notificationsSuppressed = suppressed;
    }
    internal virtual bool RequiresResave()
    {
        return false;
    }
    public virtual void SaveToSource()
    {
        base.ThrowIfDisposed();
        if (this.source == null)
        {
            // Saving back needs a source, so a document that never received one fails here.
            throw new DocumentStateException(ResourceCache.Lookup(596716054));
        }
        this.SaveToSourceCore(true);
    }
    public void SaveToStream(Stream stream)
    {
        base.ThrowIfDisposed();
        StreamHandle handle = null;
        try
        {
            // The handle comes either from StreamHandle.d or from the pool, and the finally block
            // passes it back to the pool in both cases.
            if (StreamHandle.d(stream, out handle))
            {
                handle.ATiFoWpFD4Jj1I8kYquo08SNL11CQpd7();
            }
            else
            {
                handle = ResourcePool.d().bNiFd(stream);
            }
            lock (handle.XziFOpA56jOExLI92y0cACAWmu0T5M4())
            {
                // aaiFd runs only when the target is the source's own handle; the position is read
                // and restored around the second call so WriteContent starts where the stream
                // stood.
                if (this.source != null && handle == this.source.sziFd() && !this.aaiFd())
                {
                    long num = handle.Position;
                    this.aaiFd();
                    handle.Position = num;
                }
                this.WriteContent(handle);
                // Callbacks run inside the handle lock, after the content has been written.
                this.RaiseSaved(handle);
            }
        }
        finally
        {
            ResourcePool.d().bNiFd(handle);
        }
    }
    public virtual void SaveAs(string fileName)
    {
        base.ThrowIfDisposed();
        // When the name resolves to the temp file behind the source, the content is written back
        // into the source with truncation instead of opening the file a second time.
        if (this.IsSameFile(fileName))
        {
            this.SaveToSourceCore(true);
            return;
        }
        using (FileStream fileStream = File.Create(fileName))
        {
            this.SaveToStream(fileStream);
        }
    }
    public virtual void SaveAsWithMode(string fileName, bool truncate)
    {
        base.ThrowIfDisposed();
        if (this.IsSameFile(fileName))
        {
            this.SaveToSourceCore(truncate);
            return;
        }
        // Without truncation the existing file is written from offset 0, so writing 60 bytes over
        // a 100-byte file leaves its last 40 bytes in place.
        if (!truncate && File.Exists(fileName))
        {
            using (FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Write, FileShare.Write))
            {
                this.SaveToStream(fileStream);
                return;
            }
        }
        using (FileStream fileStream = File.Create(fileName))
        {
            this.SaveToStream(fileStream);
        }
    }
    internal void ReleaseStream(Stream stream)
    {
        base.ThrowIfDisposed();
        StreamHandle handle = null;
        try
        {
            if (StreamHandle.d(stream, out handle))
            {
                handle.ATiFoWpFD4Jj1I8kYquo08SNL11CQpd7();
            }
            else
            {
                handle = ResourcePool.d().bNiFd(stream);
            }
            lock (handle.XziFOpA56jOExLI92y0cACAWmu0T5M4())
            {
                StreamHandle sourceHandle;
                // Same position-preserving step as in SaveToStream, but nothing is written or
                // raised afterwards.
                if (StreamHandle.d(this.source, out sourceHandle) && this.source != null && handle == sourceHandle && !this.aaiFd())
                {
                    long num = handle.Position;
                    this.aaiFd();
                    handle.Position = num;
                }
            }
        }
        finally
        {
            ResourcePool.d().bNiFd(handle);
        }
    }
    internal new void ThrowIfDisposed()
    {
        this.AcquireAccess(false);
    }
    internal void ReleaseBusy()
    {
        this.ReleaseAccess(false);
    }
    internal void AcquireAccess(bool exclusive)
    {
        if (!this.OwnsExclusiveAccess())
        {
            // The exclusive holder skips both waits, so it can re-enter without blocking on its
            // own reset events.
            this.ExclusiveEvent.WaitOne(this.WaitTimeout, true);
        }
        if (!this.IsBusy)
        {
            this.IsBusy = true;
            // Resetting the event makes later callers that find IsBusy set wait in the branch
            // below.
            this.BusyEvent.Reset();
        }
        else
        {
            if (!this.OwnsExclusiveAccess())
            {
                this.BusyEvent.WaitOne(this.WaitTimeout, true);
            }
            this.IsBusy = true;
        }
        if (exclusive && !this.OwnsExclusiveAccess())
        {
            // The thread id is recorded so that OwnsExclusiveAccess passes only on this thread.
            this.exclusiveOwnerThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            this.HoldsExclusiveAccess = true;
            this.ExclusiveEvent.Reset();
        }
    }
    private bool OwnsExclusiveAccess()
    {
        return this.HoldsExclusiveAccess && this.exclusiveOwnerThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId;
    }
    internal void ReleaseAccess(bool exclusive)
    {
        if (exclusive)
        {
            // Only an exclusive release reopens ExclusiveEvent; a plain release leaves exclusive
            // access held.
            this.HoldsExclusiveAccess = false;
            this.ExclusiveEvent.Set();
        }
        // Busy is cleared on every release, whatever the exclusive flag.
        this.IsBusy = false;
        this.BusyEvent.Set();
    }
    internal bool IsSameFile(string path)
    {
        bool result = false;
        if (this.source != null)
        {
            lock (this.source.XziFOpA56jOExLI92y0cACAWmu0T5M4())
            {
                if (this.source is TempFileStream)
                {
                    FileInfo a = new FileInfo((this.source as TempFileStream).GetFilePath());
                    // FullName resolves relative paths, so "doc.bin" matches the same file given
                    // with its full path, but the ordinal string comparison treats "Doc.bin" and
                    // "doc.bin" as different names.
                    FileInfo b = new FileInfo(path);
                    result = a.FullName == b.FullName;
                }
            }
        }
        return result;
    }
    internal bool IsStreamCurrent(Stream stream)
    {
        base.ThrowIfDisposed();
        StreamHandle handle = null;
        bool result = false;
        try
        {
            if (StreamHandle.d(stream, out handle))
            {
                handle.ATiFoWpFD4Jj1I8kYquo08SNL11CQpd7();
            }
            else
            {
                handle = ResourcePool.d().bNiFd(stream);
            }
            lock (handle.XziFOpA56jOExLI92y0cACAWmu0T5M4())
            {
                StreamHandle sourceHandle;
                // The result stays false when the source yields no handle.
                if (StreamHandle.d(this.source, out sourceHandle))
                {
                    result = (handle == sourceHandle);
                }
            }
        }
        finally
        {
            ResourcePool.d().bNiFd(handle);
        }
        return result;
    }
    protected override void ReleaseManaged()
    {
        ((ResourcePool)ResourcePool.d()).d(this.source);
        // Both events are closed after the source is handed to the pool, so later access calls
        // must not run on a disposed document.
        this.BusyEvent.Close();
        this.ExclusiveEvent.Close();
        base.ReleaseManaged();
    }
    protected virtual void OnSourceChanging(ByteBuffer newSource)
    {
    }
    protected virtual void RaiseSaved(Stream stream)
    {
        // The static field is copied first so that a concurrent Remove call cannot set it to null
        // between the check and the call.
        StreamWrittenHandler writtenHandlers = DocumentBase.streamWrittenHandlers;
        if (!this.AreNotificationsSuppressed() && writtenHandlers != null)
        {
            writtenHandlers(ref this.WrittenByteCount, stream);
        }
        ProgressHandler progress = DocumentBase.progressHandlers;
        if (!this.AreNotificationsSuppressed() && progress != null)
        {
            // Each completed save reports one unit of progress.
            progress(1);
        }
    }
    private void SaveToSourceCore(bool truncate)
    {
        ByteBuffer data = this.source;
        lock (data.XziFOpA56jOExLI92y0cACAWmu0T5M4())
        {
            if (!this.aaiFd())
            {
                long num = data.sziFd().Position;
                this.aaiFd();
                data.sziFd().Position = num;
            }
            // Truncation calls sziFv before writing; otherwise the stream is moved with
            // SeekMode.End so the new content follows what is already there.
            if (truncate)
            {
                data.sziFv(0L);
                data.sziFv();
            }
            else
            {
                data.sziFd(0L, SeekMode.End);
            }
            this.SaveToStream(data.sziFd());
        }
    }
}
