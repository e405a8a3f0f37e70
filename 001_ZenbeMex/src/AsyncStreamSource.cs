/*
 * Defines an abstract chunked byte source. Derived classes supply the read, release, complete and
 * fail operations, and the shared code builds on them to wait for a minimum block size, expose a
 * Stream, and copy everything to a pipe writer or a Stream. Both read loops follow the same order:
 * ReadItemAsync returns a ReadChunk, its buffer is used, and ReleaseBuffer or ReleaseBuffers
 * reports how far it was used before the next read. The Stream wrapper and the write delegates are
 * created on first use and reused afterwards.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

internal abstract partial class AsyncStreamSource {

    protected AsyncStreamSource() {}

    public abstract bool TryReadItem(out ReadChunk chunk);

    public abstract TaskResult<ReadChunk> ReadItemAsync(CancellationToken cancellationToken);

    public abstract void ReleaseBuffer(ReleaseToken consumed);

    public abstract void ReleaseBuffers(ReleaseToken consumed, ReleaseToken examined);

    public abstract void Complete();

    public abstract void Fail(Exception exception);

    /// <summary>
    /// Validates minimumSize before the loop starts. A negative size goes to ArgumentGuard2.ersv,
    /// while zero is accepted, so with zero the first chunk is returned as it is.
    /// </summary>
    public TaskResult<ReadChunk> ReadBlockAsync(int minimumSize, CancellationToken cancellationToken) {
        if (minimumSize < 0) {
            ArgumentGuard2.ersv(ArgNames.minimumSize);
        }
        return ReadBlockCoreAsync(minimumSize, cancellationToken);
    }

    /// <summary>
    /// Keeps reading until a chunk is large enough or carries either flag (bmsj or bmsi). The
    /// returned chunk is not released here, so the caller must release it. For example, with
    /// minimumSize 10 and a 4-byte chunk without flags, the chunk is handed back and a new read
    /// follows.
    /// </summary>
    protected virtual async TaskResult<ReadChunk> ReadBlockCoreAsync(int minimumSize, CancellationToken cancellationToken) {
        while (true) {
            ReadChunk chunk = await ReadItemAsync(cancellationToken).cnca(false);
            ByteSequence2<byte> buffer = chunk.bmsh();
            if (buffer.cyjr() >= minimumSize || chunk.bmsj() || chunk.bmsi()) {
                return chunk;
            }
            // Hands the too-small buffer back, with cyjv() as consumed and cyjw() as examined,
            // before the next read.
            ReleaseBuffers(buffer.cyjv(), buffer.cyjw());
        }
    }

    /// <summary>
    /// Only one wrapper stream exists per source. On later calls a true leaveOpen is passed to
    /// SetClosed, while false leaves the earlier setting unchanged.
    /// </summary>
    public virtual Stream AsStream(bool leaveOpen) {
        if (stream == null) {
            stream = new AsyncReadStream(this, leaveOpen);
        }
        else if (leaveOpen) {
            stream.SetClosed(leaveOpen);
        }
        return stream;
    }

    /// <summary>
    /// Turns an exception thrown by Fail into a faulted IStateMachine instead of letting it
    /// propagate; a successful Fail yields the default value.
    /// </summary>
    public virtual IStateMachine FaultResult(Exception exception) {
        try {
            Fail(exception);
            return default(IStateMachine);
        }
        catch (Exception error) {
            return new IStateMachine(Task.FromException(error));
        }
    }

    /// <summary>
    /// Does nothing by default; derived classes may override it.
    /// </summary>
    public virtual void OnError(Action<Exception, object> callback, object state) {}

    /// <summary>
    /// A null options argument falls back to StreamBufferOptions.busn.
    /// </summary>
    public static AsyncStreamSource FromStream(Stream source, StreamBufferOptions options) {
        return new orm(source, options ?? StreamBufferOptions.busn);
    }

    public static AsyncStreamSource FromBuffer(ByteSequence2<byte> buffer) {
        return new ObservableBuffer(buffer);
    }

    public virtual Task CopyToAsync(PipeWriterBase destination, CancellationToken cancellationToken) {
        if (destination == null) {
            ArgumentGuard2.ersx(ArgNames.destination);
        }
        if (cancellationToken.IsCancellationRequested) {
            return Task.FromCanceled(cancellationToken);
        }
        // A cancelled token returns a cancelled task before any read. The write delegate is
        // created on first use and stored in a static field, so later copies reuse it.
        return CopyToCoreAsync(destination, DelegateCache.PipeWriteHandler ?? (DelegateCache.PipeWriteHandler = new Func<PipeWriterBase, ArraySpan<byte>, CancellationToken, TaskResult<TextFlags2>>(DelegateCache.Instance.cehm)), cancellationToken);
    }

    public virtual Task CopyStreamAsync(Stream destination, CancellationToken cancellationToken) {
        if (destination == null) {
            ArgumentGuard2.ersx(ArgNames.destination);
        }
        if (cancellationToken.IsCancellationRequested) {
            return Task.FromCanceled(cancellationToken);
        }
        return CopyToCoreAsync(destination, DelegateCache.StreamWriteHandler ?? (DelegateCache.StreamWriteHandler = new Func<Stream, ArraySpan<byte>, CancellationToken, TaskResult<TextFlags2>>(DelegateCache.Instance.cehm)), cancellationToken);
    }

    /// <summary>
    /// consumed always marks the end of the data already written. The finally block reports it
    /// through ReleaseBuffer on every exit, whether by normal return, early stop or exception.
    /// </summary>
    private async Task CopyToCoreAsync<TStream>(TStream destination, Func<TStream, ArraySpan<byte>, CancellationToken, TaskResult<TextFlags2>> writeAsync, CancellationToken cancellationToken) {
        while (true) {
            ReadChunk chunk = await ReadItemAsync(cancellationToken).cnca(false);
            ByteSequence2<byte> buffer = chunk.bmsh();
            ReleaseToken position = buffer.cyjv();
            ReleaseToken consumed = position;
            try {
                // A chunk with bmsi set goes to ArgumentGuard2.ertp before anything is written.
                if (chunk.bmsi()) {
                    ArgumentGuard2.ertp();
                }
                ArraySpan<byte> memory;
                while (buffer.cykj(ref position, out memory, true)) {
                    // Empty segments are skipped, but they still move consumed forward.
                    if (memory.dxrp()) {
                        consumed = position;
                        continue;
                    }
                    TextFlags2 flags = await writeAsync(destination, memory, cancellationToken).cnca(false);
                    if (flags.IsStrict()) {
                        ArgumentGuard2.ertr();
                    }
                    consumed = position;
                    // A relaxed result stops copying at once, after releasing what has been
                    // written so far.
                    if (flags.IsRelaxed()) {
                        return;
                    }
                }
                // The whole buffer has been written, so all of it is reported as consumed; a chunk
                // with bmsj set ends the copy.
                consumed = buffer.cyjw();
                if (chunk.bmsj()) {
                    return;
                }
            }
            finally {
                ReleaseBuffer(consumed);
            }
        }
    }

    /// <summary>
    /// Waits for the pending operation and always reports a TextFlags2 with both flags false.
    /// </summary>
    internal static async TaskResult<TextFlags2> WrapResultAsync(IStateMachine pending) {
        await pending.btzo(false);
        return new TextFlags2(false, false);
    }

    /// <summary>
    /// Created lazily by AsStream and then reused.
    /// </summary>
    private AsyncReadStream stream;

    [Serializable]
    private sealed partial class DelegateCache {
        /// <summary>
        /// Instance supplies the target for both cached delegates. The two static fields start null
        /// and are filled by the copy methods on first use.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();

        public static Func<PipeWriterBase, ArraySpan<byte>, CancellationToken, TaskResult<TextFlags2>> PipeWriteHandler;

        public static Func<Stream, ArraySpan<byte>, CancellationToken, TaskResult<TextFlags2>> StreamWriteHandler;

        public DelegateCache() {}
    }
}
