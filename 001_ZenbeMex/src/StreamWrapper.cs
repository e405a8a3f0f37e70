/// <summary>
/// Base for read-only streams that wrap another stream and store a buffer size. ReleaseHandle only
/// marks an OwnedStream as closed; it never disposes the wrapped stream and leaves other stream
/// types untouched.
/// </summary>
internal abstract class StreamWrapper : ReadOnlyStream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly System.IO.Stream stream;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int bufferSize;

    internal StreamWrapper(System.IO.Stream source, int size)
    {
        stream = source;
        bufferSize = size;
    }

    internal virtual int GetBufferSize() => bufferSize;

    protected void ReleaseHandle()
    {
        if (stream is OwnedStream)
        {
            ((OwnedStream)stream).SetClosed(true);
        }
    }
}
