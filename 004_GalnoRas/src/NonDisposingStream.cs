/// <summary>
/// Wraps another stream as write-only and forward-only: Write passes bytes through, while Flush and
/// Close do nothing, so closing or disposing the wrapper leaves the inner stream open and
/// unflushed. Reading, seeking, setting length or position, and WriteByte throw
/// InvalidOperationException, while Length and Position are read from the inner stream.
/// </summary>
internal class NonDisposingStream : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream innerStream;

    internal NonDisposingStream(System.IO.Stream innerStream)
    {
        this.innerStream = innerStream;
    }

    public override void Flush()
    {
    }

    public override void Close()
    {
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.InvalidOperationException();
    }

    public override void SetLength(long value)
    {
        throw new System.InvalidOperationException();
    }

    public override int ReadByte()
    {
        throw new System.InvalidOperationException();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new System.InvalidOperationException();
    }

    /// <summary>
    /// Single-byte writes are refused rather than forwarded, so only Write reaches the inner
    /// stream.
    /// </summary>
    [MarkerAttribute2(true)]
    public override void WriteByte(byte value)
    {
        throw new System.InvalidOperationException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        innerStream.Write(buffer, offset, count);
    }

    public override bool CanRead
    {
        [ExposedMember]
        get { return false; }
    }

    public override bool CanSeek
    {
        [ExposedMember]
        get { return false; }
    }

    public override bool CanWrite
    {
        [ExposedMember]
        get { return true; }
    }

    public override long Length
    {
        [ExposedMember]
        get { return innerStream.Length; }
    }

    public override long Position
    {
        [ExposedMember]
        get { return innerStream.Position; }
        set { throw new System.InvalidOperationException(); }
    }

    /// <summary>
    /// Gives the owner the wrapped stream, which it still has to flush and close itself.
    /// </summary>
    public System.IO.Stream GetInnerStream()
    {
        return innerStream;
    }
}
