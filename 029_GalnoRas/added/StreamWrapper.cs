using System.IO;

/// <summary>
/// Stream over another stream: every member goes to the inner stream, and subclasses narrow it
/// (read-only, buffered). Closing the wrapper leaves the inner stream to the subclass.
/// </summary>
internal abstract class StreamWrapper : Stream
{
    protected readonly Stream innerStream;

    protected StreamWrapper(Stream stream)
    {
        innerStream = stream;
    }

    /// <summary>
    /// All bytes of the inner stream, whatever its position.
    /// </summary>
    public byte[] ReadAllBytes()
    {
        return FileFormatLookup.ReadBytes(innerStream);
    }

    public override bool CanRead
    {
        get { return innerStream.CanRead; }
    }

    public override bool CanSeek
    {
        get { return innerStream.CanSeek; }
    }

    public override bool CanWrite
    {
        get { return innerStream.CanWrite; }
    }

    public override long Length
    {
        get { return innerStream.Length; }
    }

    public override long Position
    {
        get { return innerStream.Position; }
        set { innerStream.Position = value; }
    }

    public override void Flush()
    {
        innerStream.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return innerStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        innerStream.SetLength(value);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return innerStream.Read(buffer, offset, count);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        innerStream.Write(buffer, offset, count);
    }
}
