using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Represents a writer that buffers bytes and flushes them to its consumer.
/// </summary>
internal abstract class PipeWriterBase : ICollectionProvider<byte>
{
    private AsyncWriteStream m_stream;

    /// <summary>
    /// Completes the writer with the given error, if any.
    /// </summary>
    public abstract void Complete(Exception exception);

    /// <summary>
    /// Completes the writer.
    /// </summary>
    public abstract void CompleteWriter();

    /// <summary>
    /// Flushes the buffered data.
    /// </summary>
    public abstract TaskResult<TextFlags2> FlushAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Marks the given number of bytes as written.
    /// </summary>
    public abstract void Reserve(int count);

    /// <summary>
    /// Gets a buffer to write into.
    /// </summary>
    public abstract ArrayRange<byte> Get(int sizeHint = 0);

    /// <summary>
    /// Gets a buffer slice to write into.
    /// </summary>
    public abstract ArraySlice<byte> Lookup(int sizeHint = 0);

    protected PipeWriterBase()
    {
    }

    /// <summary>
    /// Completes the writer.
    /// <para> An exception during completion is converted to a faulted task result. </para>
    /// </summary>
    public virtual IStateMachine CompleteAsync(Exception exception)
    {
        // An exception thrown by Complete is returned as a faulted result rather than rethrown, so
        // callers only see it when they await; success returns the default value.
        try
        {
            Complete(exception);
            return default(IStateMachine);
        }
        catch (Exception x)
        {
            return new IStateMachine(System.Threading.Tasks.Task.FromException(x));
        }
    }

    /// <summary> Gets a value that specifies whether asynchronous completion is enabled. </summary>
    public virtual bool IsCompleteAsyncEnabled()
    {
        return false;
    }

    /// <summary>
    /// Registers a callback for the reader completion.
    /// </summary>
    public virtual void OnReaderCompleted(Action<Exception, object> callback, object state) { }

    /// <summary>
    /// Wraps this writer using the standard Stream wrapper.
    /// </summary>
    public virtual System.IO.Stream AsStream(bool ownsStream)
    {
        // The wrapper is created once and reused; a later call can only set the owning flag
        // through SetClosed, and a later false never clears it.
        if (m_stream == null)
            m_stream = new AsyncWriteStream(this, ownsStream);
        else if (ownsStream)
            m_stream.SetClosed(ownsStream);

        return m_stream;
    }

    /// <summary>
    /// Creates a writer over a standard stream.
    /// </summary>
    public static PipeWriterBase CreateFromStream(System.IO.Stream stream, BufferOptions options)
    {
        // A null options argument falls back to BufferOptions.aygl.
        return new ChunkedStreamWriter(stream, options ?? BufferOptions.aygl);
    }

    /// <summary>
    /// Copies the source data into this writer and flushes it.
    /// </summary>
    public virtual TaskResult<TextFlags2> WriteAsync(ArraySpan<byte> source, CancellationToken cancellationToken)
    {
        // The whole source is copied into this writer's buffers before the single flush below.
        MemoryCopier.angy<byte>(this, source.dxrs());
        return FlushAsync(cancellationToken);
    }

    /// <summary>
    /// Reads the source stream block by block and flushes each block to this writer.
    /// </summary>
    protected internal virtual async System.Threading.Tasks.Task CopyFromStreamAsync(System.IO.Stream source, CancellationToken cancellationToken)
    {
        // The loop ends when a read returns 0 bytes or a flush result reports IsRelaxed.
        while (true)
        {
            ArrayRange<byte> buffer = Get(0);
            int numBytesRead = await StreamExtensions3.ReadBytesAsync(source, buffer, cancellationToken).cnca(false);

            if (numBytesRead == 0)
                return;

            // Reserve must run before FlushAsync, or the bytes just read are not part of the
            // flush.
            Reserve(numBytesRead);

            TextFlags2 result = await FlushAsync(cancellationToken).cnca(false);
            // A strict result reaches ArgumentGuard2.ertr before the IsRelaxed check.
            if (result.IsStrict())
                ArgumentGuard2.ertr();

            if (result.IsRelaxed())
                return;
        }
    }

    /// <summary>Gets the number of bytes not flushed yet.</summary>
    public virtual long GetUnflushedBytes()
    {
        // The base version always throws, so writers that report unflushed bytes must override it.
        throw ArgumentGuard2.ertw();
    }
}
