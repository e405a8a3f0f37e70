/// <summary>
/// Holds a document's backing ByteSource and writes the document out through the abstract SaveTo,
/// either to caller streams and files or back into its own content. Every stream write goes through
/// SaveToStream, which resolves a LockProvider for the target, serializes under that provider's
/// lock and then calls OnSaved. Initialize and same-file saves reuse it through WriteContent, which
/// picks WriteDirect or WriteBuffered. Content must be set with SetContent before Initialize, or
/// Initialize throws. Static step and position handler lists are shared by all instances. EnterLock
/// and ExitLock coordinate callers through two ManualResetEvents and the IsLocked and IsExclusive
/// flags.
/// </summary>
internal abstract class DocumentBase : StreamBase {
    /// <summary>
    /// Created once in the static constructor and shared by every instance of every subclass.
    /// </summary>
    internal static readonly object SyncRoot;
    /// <summary>
    /// Passed by reference to the position handlers in OnSaved, so a handler can change it.
    /// </summary>
    internal long StreamPosition;
    internal bool IsLocked;
    internal int Revision;
    internal bool IsExclusive;
    private ByteSource content;
    private bool modified;
    private static StepHandler stepHandlers;
    private static PositionChangedHandler positionHandlers;
    /// <summary>
    /// Both gates start signaled, so the first EnterLock does not block on them. ExitLock sets
    /// WriteGate again, while this class only waits on ReadGate and never resets it.
    /// </summary>
    internal readonly System.Threading.ManualResetEvent WriteGate = new System.Threading.ManualResetEvent(true);
    internal readonly System.Threading.ManualResetEvent ReadGate = new System.Threading.ManualResetEvent(true);
    internal object SyncLock = new object();
    internal object StateLock = new object();
    /// <summary>
    /// Milliseconds that EnterLock waits on each gate.
    /// </summary>
    protected int WaitTimeout = 5000;

    static DocumentBase() {
        SyncRoot = new object();
    }

    protected DocumentBase() {
    }

    protected abstract void SaveTo(System.IO.Stream stream);

    /// <summary>
    /// Adds without a lock by combining the handler into a snapshot and publishing it with
    /// CompareExchange. If another thread replaced the list between the read and the exchange, it
    /// retries, so concurrent adds and removes are not lost.
    /// </summary>
    internal static void AddStepHandler(StepHandler handler) {
        StepHandler current = stepHandlers;
        StepHandler previous;
        do {
            previous = current;
            StepHandler combined = (StepHandler)System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref stepHandlers, combined, previous);
        } while ((object)current != (object)previous);
    }

    /// <summary>
    /// Uses the same retry loop as AddStepHandler. Delegate.Remove drops the last matching entry
    /// and leaves the list unchanged when the handler is absent.
    /// </summary>
    internal static void RemoveStepHandler(StepHandler handler) {
        StepHandler current = stepHandlers;
        StepHandler previous;
        do {
            previous = current;
            StepHandler reduced = (StepHandler)System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref stepHandlers, reduced, previous);
        } while ((object)current != (object)previous);
    }

    /// <summary>
    /// Uses the same compare-and-swap pattern, applied to the position handler list.
    /// </summary>
    internal static void AddPositionHandler(PositionChangedHandler handler) {
        PositionChangedHandler current = positionHandlers;
        PositionChangedHandler previous;
        do {
            previous = current;
            PositionChangedHandler combined = (PositionChangedHandler)System.Delegate.Combine(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref positionHandlers, combined, previous);
        } while ((object)current != (object)previous);
    }

    internal static void RemovePositionHandler(PositionChangedHandler handler) {
        PositionChangedHandler current = positionHandlers;
        PositionChangedHandler previous;
        do {
            previous = current;
            PositionChangedHandler reduced = (PositionChangedHandler)System.Delegate.Remove(previous, handler);
            current = System.Threading.Interlocked.CompareExchange(ref positionHandlers, reduced, previous);
        } while ((object)current != (object)previous);
    }

    public ByteSource GetContent() {
        return content;
    }

    /// <summary>
    /// Null is rejected before any state changes. The old content goes to StreamPool only if
    /// OnContentSet returns normally, but the finally block stores the new value either way.
    /// </summary>
    internal void SetContent(ByteSource value) {
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405626400));
        }
        try {
            OnContentSet(value);
            ((StreamPool)StreamPool.d()).d(content);
        } finally {
            content = value;
        }
    }

    /// <summary>
    /// Returns an empty string unless the content is a FileContent; a null content also gives
    /// empty, because the is test fails.
    /// </summary>
    internal string GetFilePath() {
        string path = string.Empty;
        if ((object)content is FileContent) {
            path = ((object)content as FileContent).ocf();
        }
        return path;
    }

    internal bool IsModified() {
        return modified;
    }

    internal void SetModified(bool value) {
        modified = value;
    }

    internal virtual bool UsesBackgroundWrite() {
        return false;
    }

    /// <summary>
    /// Writes the whole document into the content with truncation.
    /// </summary>
    public virtual void Initialize() {
        base.c();
        if (content == null) {
            throw new DataException3(ResourceStrings.GetString(-1405626377));
        }
        WriteContent(true);
    }

    /// <summary>
    /// A stream that already is a LockProvider is used directly; any other stream is obtained from
    /// the pool. The finally block passes the provider to StreamPool.d().DGiFd on every path,
    /// including when SaveTo throws.
    /// </summary>
    public void SaveToStream(System.IO.Stream stream) {
        base.c();
        LockProvider provider = null;
        try {
            if (LockProvider.d((object)stream, out provider)) {
                provider.eTiFQTMm0dnitsSMEodbLBcEHCvJJ();
            } else {
                provider = StreamPool.d().DGiFd(stream);
            }
            lock (provider.eziFhaKRuJLLYSPmFpQE()) {
                // When the target is the content's own stream and AaiFd() is false, AaiFd() is
                // called again. The stream position is saved and restored around that call, so
                // SaveTo starts where the caller left it.
                if (content != null && (object)provider == (object)content.KziFd() && !AaiFd()) {
                    long position = provider.Position;
                    AaiFd();
                    provider.Position = position;
                }
                // OnSaved runs only after SaveTo returns, so handlers never fire for a save that
                // threw.
                SaveTo((System.IO.Stream)provider);
                OnSaved(provider);
                return;
            }
        } finally {
            StreamPool.d().DGiFd(provider);
        }
    }

    /// <summary>
    /// Saving to the file already backing the content rewrites the content in place instead of
    /// opening a second handle. Any other path goes through File.Create, which replaces an existing
    /// file.
    /// </summary>
    public virtual void SaveFile(string path) {
        base.c();
        if (IsSameFile(path)) {
            WriteContent(true);
            return;
        }
        using (System.IO.FileStream file = System.IO.File.Create(path)) {
            SaveToStream((System.IO.Stream)file);
        }
    }

    /// <summary>
    /// For the backing file, overwrite is passed on as the truncate flag, so false appends. For
    /// another existing file, false opens it with FileMode.Open, which keeps its length and writes
    /// from offset 0.
    /// </summary>
    public virtual void SaveFile(string path, bool overwrite) {
        base.c();
        if (IsSameFile(path)) {
            WriteContent(overwrite);
            return;
        }
        if (!overwrite && System.IO.File.Exists(path)) {
            using (System.IO.FileStream file = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.Write)) {
                SaveToStream((System.IO.Stream)file);
            }
        } else {
            using (System.IO.FileStream file = System.IO.File.Create(path)) {
                SaveToStream((System.IO.Stream)file);
            }
        }
    }

    /// <summary>
    /// Takes the same provider and lock as SaveToStream but writes nothing. It only runs the
    /// position-preserving AaiFd() step, and only when the content itself resolves to that
    /// provider.
    /// </summary>
    internal void ReleaseStream(System.IO.Stream stream) {
        base.c();
        LockProvider provider = null;
        try {
            if (LockProvider.d((object)stream, out provider)) {
                provider.eTiFQTMm0dnitsSMEodbLBcEHCvJJ();
            } else {
                provider = StreamPool.d().DGiFd(stream);
            }
            lock (provider.eziFhaKRuJLLYSPmFpQE()) {
                LockProvider contentProvider = null;
                if (LockProvider.d((object)content, out contentProvider) && content != null && (object)provider == (object)contentProvider && !AaiFd()) {
                    long position = provider.Position;
                    AaiFd();
                    provider.Position = position;
                }
                return;
            }
        } finally {
            StreamPool.d().DGiFd(provider);
        }
    }

    internal void AcquireLock() {
        EnterLock(false);
    }

    internal void ReleaseLock() {
        ExitLock(false);
    }

    /// <summary>
    /// Waits on ReadGate unless exclusive, then claims IsLocked. A second caller finds IsLocked set
    /// and waits on WriteGate until the holder's ExitLock sets it. Each wait is bounded by
    /// WaitTimeout. Passing true sets IsExclusive, after which later entries skip both waits.
    /// </summary>
    internal void EnterLock(bool exclusive) {
        if (!IsExclusive) {
            ReadGate.WaitOne(WaitTimeout, true);
        }
        if (!IsLocked) {
            IsLocked = true;
            WriteGate.Reset();
        } else {
            if (!IsExclusive) {
                WriteGate.WaitOne(WaitTimeout, true);
            }
            IsLocked = true;
        }
        if (exclusive && !IsExclusive) {
            IsExclusive = true;
        }
    }

    /// <summary>
    /// Clears IsExclusive only when asked, then clears IsLocked and signals WriteGate so a waiting
    /// EnterLock can proceed.
    /// </summary>
    internal void ExitLock(bool exclusive) {
        if (exclusive) {
            IsExclusive = false;
        }
        IsLocked = false;
        WriteGate.Set();
    }

    /// <summary>
    /// Compares FileInfo.FullName values, so relative and absolute spellings of one path match; the
    /// string comparison is ordinal and case-sensitive. Returns false when content is null or is
    /// not a FileContent.
    /// </summary>
    internal bool IsSameFile(string path) {
        bool same = false;
        if (content != null) {
            lock (content.eziFhaKRuJLLYSPmFpQE()) {
                if ((object)content is FileContent) {
                    System.IO.FileInfo current = new System.IO.FileInfo(((object)content as FileContent).ocf());
                    System.IO.FileInfo target = new System.IO.FileInfo(path);
                    same = current.FullName == target.FullName;
                }
            }
        }
        return same;
    }

    /// <summary>
    /// Returns true only when the content resolves to a LockProvider that is the very object
    /// obtained for the stream.
    /// </summary>
    internal bool IsCurrentStream(System.IO.Stream stream) {
        base.c();
        LockProvider provider = null;
        bool result = false;
        try {
            if (LockProvider.d((object)stream, out provider)) {
                provider.eTiFQTMm0dnitsSMEodbLBcEHCvJJ();
            } else {
                provider = StreamPool.d().DGiFd(stream);
            }
            lock (provider.eziFhaKRuJLLYSPmFpQE()) {
                LockProvider contentProvider = null;
                if (LockProvider.d((object)content, out contentProvider)) {
                    result = (object)provider == (object)contentProvider;
                }
                return result;
            }
        } finally {
            StreamPool.d().DGiFd(provider);
        }
    }

    /// <summary>
    /// Hands the current content to the pool before the base class disposes its own state.
    /// </summary>
    protected override void DisposeContent() {
        ((StreamPool)StreamPool.d()).d(content);
        base.DisposeContent();
    }

    protected virtual void OnContentSet(ByteSource value) {
    }

    /// <summary>
    /// Raises handlers only when the document is not marked modified. Each static list is copied to
    /// a local first, so a concurrent remove between the null check and the call cannot null it.
    /// </summary>
    protected virtual void OnSaved(System.IO.Stream stream) {
        if (!IsModified()) {
            PositionChangedHandler positionCopy = positionHandlers;
            if (positionCopy != null) {
                positionCopy.Invoke(ref StreamPosition, stream);
            }
            StepHandler stepCopy = stepHandlers;
            if (stepCopy != null) {
                stepCopy.Invoke(1);
            }
        }
    }

    /// <summary>
    /// UsesBackgroundWrite returns false in this class, so the base type always buffers. An
    /// override returning true switches to WriteDirect.
    /// </summary>
    private void WriteContent(bool truncate) {
        if (UsesBackgroundWrite()) {
            WriteDirect(truncate);
            return;
        }
        WriteBuffered(truncate);
    }

    private void WriteBuffered(bool truncate) {
        ByteSource source = content;
        lock (source.eziFhaKRuJLLYSPmFpQE()) {
            // Capacity is KziFv() times 1.25, clamped to 4096..16777216. For example, 100000 gives
            // 125000, 1000 gives 4096 and 20000000 gives 16777216.
            System.IO.MemoryStream buffer = new System.IO.MemoryStream((int)System.Math.Min(1.6777216e+07, System.Math.Max(4096d, source.KziFv() * 1.25)));
            try {
                if (!AaiFd()) {
                    long position = source.KziFd().Position;
                    AaiFd();
                    source.KziFd().Position = position;
                }
                // The document is serialized into memory before the content is truncated or
                // repositioned, so the content is not altered until the complete image exists.
                SaveToStream((System.IO.Stream)buffer);
                if (truncate) {
                    source.KziFv(0L);
                    source.KziFv();
                } else {
                    // Without truncation the write starts at the end, so the new image follows the
                    // existing bytes.
                    source.KziFd(0L, SeekMode.End);
                }
                long length = buffer.Length;
                // Copies in chunks of at most 1 MiB: a 2500000-byte buffer goes out as 1048576,
                // 1048576 and 402848 bytes. An empty buffer gives a zero chunk size and skips the
                // loop.
                long chunkSize = System.Math.Min(length, 1048576L);
                byte[] chunk = new byte[chunkSize];
                long remaining = length;
                int offset = 0;
                buffer.Position = 0L;
                while (remaining > 0L) {
                    int count = (int)System.Math.Min(remaining, chunkSize);
                    buffer.Position = (long)offset;
                    int read = buffer.Read(chunk, 0, count);
                    // A short read from the memory buffer aborts the copy with
                    // StreamLengthException, carrying the expected and actual counts.
                    if (read != count) {
                        throw new StreamLengthException(string.Format(ResourceStrings.GetString(-1405626566), (object)count, (object)read));
                    }
                    source.KziFd(chunk, 0, read);
                    remaining -= read;
                    offset += read;
                }
                return;
            } finally {
                buffer.Dispose();
            }
        }
    }

    /// <summary>
    /// Serializes straight into the content's stream under its lock, with no intermediate buffer,
    /// after the same truncate-or-append positioning as WriteBuffered.
    /// </summary>
    private void WriteDirect(bool truncate) {
        lock (content.eziFhaKRuJLLYSPmFpQE()) {
            if (!AaiFd()) {
                long position = content.KziFd().Position;
                AaiFd();
                content.KziFd().Position = position;
            }
            if (truncate) {
                content.KziFv(0L);
                content.KziFv();
            } else {
                content.KziFd(0L, SeekMode.End);
            }
            SaveToStream(content.KziFd());
        }
    }

    /// <summary>
    /// The position is passed by reference; OnSaved supplies StreamPosition.
    /// </summary>
    internal delegate void PositionChangedHandler(ref long position, System.IO.Stream stream);

    /// <summary>
    /// OnSaved invokes it with 1.
    /// </summary>
    internal delegate void StepHandler(int steps = 1);
}
