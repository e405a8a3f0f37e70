/// <summary>
/// Wraps another stream as a seekable ByteStreamBase and forwards reads, seeks and flushes to it.
/// The length is cached once when the stream is wrapped. The peek methods read ahead and then step
/// back with RewindBy, which uses the inner stream's own RewindBy when that stream is also a
/// ByteStreamBase.
/// </summary>
internal class BaseTokenReader : ByteStreamBase
{
    private System.IO.Stream innerStream;

    private long length;

    public BaseTokenReader(System.IO.Stream stream)
    {
        InitializeStream(stream);
    }

    public override long Position
    {
        get
        {
            return GetInnerStream().Position;
        }
        // Seeks only when the position actually changes, which avoids needless Seek calls on the
        // inner stream.
        set
        {
            if (value != GetInnerStream().Position)
            {
                GetInnerStream().Seek(value, System.IO.SeekOrigin.Begin);
            }
        }
    }

    public override bool CanSeek => true;

    public override long Length => length;

    public System.IO.Stream GetInnerStream()
    {
        return innerStream;
    }

    protected void InitializeStream(System.IO.Stream stream)
    {
        innerStream = stream;
        // Read once. Growth or truncation of the inner stream after this point is not reflected in
        // Length.
        length = stream.Length;
    }

    public override void Flush()
    {
        GetInnerStream().Flush();
    }

    /// <summary>
    /// Peeks count bytes as text without consuming them. Each byte becomes the char with the same
    /// code, so 0x41 becomes 'A'. The position is rewound afterwards, and the method returns false
    /// with null text when fewer bytes are available.
    /// </summary>
    public override bool ticclXsXYKOseY4(int count, out string text)
    {
        text = null;
        bool available = base.CanReadAhead(count);
        if (available)
        {
            char[] chars = new char[count];
            for (int i = 0; i < count; i++)
            {
                chars[i] = (char)GetInnerStream().ReadByte();
            }
            RewindBy(count);
            text = new string(chars);
        }
        return available;
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        return GetInnerStream().Seek(offset, origin);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return GetInnerStream().Read(buffer, offset, count);
    }

    public override int ReadByte()
    {
        return GetInnerStream().ReadByte();
    }

    /// <summary>
    /// Peeks one byte. It rewinds only when a byte was read, so at the end of the stream it returns
    /// -1 and the position is left unchanged.
    /// </summary>
    public override int G0dnitsSMEodbL()
    {
        int value = GetInnerStream().ReadByte();
        if (value != -1)
        {
            RewindBy(1);
        }
        return value;
    }

    public override long RewindBy(int count)
    {
        return GetInnerStream() is ByteStreamBase inner ? inner.RewindBy(count) : base.RewindBy(count);
    }
}
