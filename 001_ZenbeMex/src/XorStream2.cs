/*
 * Wraps a stream and XORs each byte read or written with a value made from the fixed key and the
 * byte's position in the inner stream, so reading back from the same positions undoes a write.
 * Length, position, seeking, flushing and capability checks all pass straight through to the inner
 * stream.
 */
using System;
using System.IO;

internal sealed class XorStream2 : Stream
{
    private readonly int key;
    private Stream innerStream;

    public XorStream2(Stream stream, int key)
    {
        SetInnerStream(stream);
        this.key = key;
    }

    public Stream GetInnerStream()
    {
        return innerStream;
    }

    private void SetInnerStream(Stream value)
    {
        innerStream = value;
    }

    public override bool CanRead
    {
        get
        {
            return GetInnerStream().CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return GetInnerStream().CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return GetInnerStream().CanWrite;
        }
    }

    public override void Flush()
    {
        GetInnerStream().Flush();
    }

    public override long Length
    {
        get
        {
            return GetInnerStream().Length;
        }
    }

    public override long Position
    {
        get
        {
            return GetInnerStream().Position;
        }
        set
        {
            GetInnerStream().Position = value;
        }
    }

    private byte Transform(byte b, long offset)
    {
        // The key is ORed with the position and cut to the low byte. Example: key 0x10 at position
        // 3 gives 0x13, and at position 0x101 it gives 0x11. Because XOR with the same value is
        // its own inverse, one transform serves both directions.
        byte positionKey = (byte)((uint)key | (offset));
        return (byte)(b ^ (positionKey));
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Transforming a copy leaves the caller's buffer unchanged.
        byte[] temp = new byte[count];
        Buffer.BlockCopy(buffer, offset, temp, 0, count);
        // The position is taken before writing, so byte i uses pos + i.
        long pos = this.Position;
        for (int i = 0; i < count; i++)
        {
            temp[i] = this.Transform(temp[i], pos + i);
        }

        this.GetInnerStream().Write(temp, 0, count);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        long pos = this.Position;
        byte[] temp = new byte[count];
        int read = this.GetInnerStream().Read(temp, 0, count);
        // Only the bytes actually read are transformed and copied; the rest of the caller's buffer
        // is left as it was.
        for (int i = 0; i < read; i++)
        {
            buffer[i + offset] = this.Transform(temp[i], pos + i);
        }

        return read;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.GetInnerStream().Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.GetInnerStream().SetLength(value);
    }
}
