/*
 * Passes every stream operation to an inner stream while copying the bytes that pass through:
 * bytes read go to the read sink and bytes written go to the write sink, each only when that sink
 * is non-null. Seeking, length and position are passed through and are not mirrored in the sinks.
 */
using System.Diagnostics;
using System.IO;

internal sealed class TeeStream2 : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly Stream InnerStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly ByteSink ReadSink;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly ByteSink WriteSink;

    public TeeStream2(Stream inner, ByteSink readSink, ByteSink writeSink)
    {
        InnerStream = inner;
        ReadSink = readSink;
        WriteSink = writeSink;
    }

    public ByteSink GetReadSink()
    {
        return ReadSink;
    }

    public ByteSink GetWriteSink()
    {
        return WriteSink;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int read = InnerStream.Read(buffer, offset, count);
        if (ReadSink != null)
        {
            // Only bytes actually read are copied, so a read at the end of the stream adds
            // nothing.
            if (read > 0)
            {
                ReadSink.AppendBytes(buffer, offset, read);
            }
        }
        return read;
    }

    public override int ReadByte()
    {
        int value = InnerStream.ReadByte();
        if (ReadSink != null)
        {
            // ReadByte returns -1 at the end of the stream, and that value is not copied.
            if (value >= 0)
            {
                ReadSink.AppendByte((byte)value);
            }
        }
        return value;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The write sink receives the bytes before the inner stream does, so it still holds them
        // if the inner write throws.
        if (WriteSink != null && count > 0)
        {
            WriteSink.AppendBytes(buffer, offset, count);
        }
        InnerStream.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
        // A single byte is copied to the write sink before it reaches the inner stream.
        if (WriteSink != null)
        {
            WriteSink.AppendByte(value);
        }
        InnerStream.WriteByte(value);
    }

    public override bool CanRead
    {
        get
        {
            return InnerStream.CanRead;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return InnerStream.CanWrite;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return InnerStream.CanSeek;
        }
    }

    public override long Length
    {
        get
        {
            return InnerStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return InnerStream.Position;
        }

        set
        {
            InnerStream.Position = value;
        }
    }

    /// <summary>
    /// The inner stream is handed to StreamUtil.CloseStream before this stream closes itself.
    /// </summary>
    public override void Close()
    {
        StreamUtil.CloseStream(InnerStream);
        base.Close();
    }

    public override void Flush()
    {
        InnerStream.Flush();
    }

    /// <summary>
    /// After a seek back, bytes that are read again are appended to the read sink a second time.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
        return InnerStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        InnerStream.SetLength(value);
    }
}
