/*
 * Wraps a stream and copies the bytes passing through it to optional taps, with bytes read going
 * to the read tap and bytes written going to the write tap. Either tap may be null, which turns
 * that copy off. Position, length, seeking, flushing and closing go straight to the wrapped
 * stream, and nothing is buffered here.
 */
using System.Buffers;
using System.Diagnostics;
using System.IO;

internal sealed class TeeStream3 : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly Stream Inner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly IByteStream ReadTap;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected readonly IByteStream WriteTap;

    public TeeStream3(Stream underlyingStream, IByteStream read, IByteStream write)
    {
        Inner = underlyingStream;
        ReadTap = read;
        WriteTap = write;
    }

    public IByteStream GetReadTap()
    {
        return ReadTap;
    }

    public IByteStream GetWriteTap()
    {
        return WriteTap;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        var readCount = Inner.Read(buffer, offset, count);
        if (ReadTap != null)
        {
            // Only the bytes actually read are copied, so a short read of 3 bytes out of 10
            // requested sends 3 to the tap, and end of stream sends none.
            if (readCount > 0)
            {
                ReadTap.WriteBytes(buffer, offset, readCount);
            }
        }
        return readCount;
    }

    public override int ReadByte()
    {
        var readVal = Inner.ReadByte();
        if (ReadTap != null)
        {
            if (readVal >= 0)
            {
                ReadTap.WriteByte((byte)readVal);
            }
        }
        return readVal;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The tap receives written bytes before the wrapped stream does, so bytes whose inner
        // write fails are still in the tap.
        if (WriteTap != null && count > 0)
        {
            WriteTap.WriteBytes(buffer, offset, count);
        }
        Inner.Write(buffer, offset, count);
    }
    public override void WriteByte(byte value)
    {
        if (WriteTap != null)
        {
            WriteTap.WriteByte(value);
        }
        Inner.WriteByte(value);
    }

    public override bool CanRead => Inner.CanRead;
    public override bool CanWrite => Inner.CanWrite;
    public override bool CanSeek => Inner.CanSeek;

    public override long Length => Inner.Length;
    public override long Position { get => Inner.Position; set => Inner.Position = value; }

    public override void Close()
    {
        // The taps are not closed here.
        Inner.Close();
    }

    public override void Flush()
    {
        Inner.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return Inner.Seek(offset, origin);
    }

    public override void SetLength(long length)
    {
        Inner.SetLength(length);
    }

}
