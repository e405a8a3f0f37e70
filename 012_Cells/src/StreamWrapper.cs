/// <summary>
/// Base for read-only streams layered over another stream, holding that stream and a buffer size.
/// ConfigureStream passes the pass-through flag only to a LookaheadReader; for any other stream, or
/// null, it does nothing.
/// </summary>
internal abstract class StreamWrapper : ReadOnlyStream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly System.IO.Stream BaseStream;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Int32 bufferSize;
    internal StreamWrapper(System.IO.Stream stream, System.Int32 size)
    {
        BaseStream = stream;
        bufferSize = size;
    }

    internal virtual System.Int32 GetBufferSize()
    {
        return bufferSize;
    }

    protected virtual void ConfigureStream(System.Boolean passThrough)
    {
        if (BaseStream is LookaheadReader)
        {
            LookaheadReader reader = (LookaheadReader)BaseStream;
            reader.SetPassThrough(passThrough);
        }
    }
}
