/*
 * Exposes a ByteBuffer2 as a forward-only Stream: Write and WriteByte append to the buffer and the
 * read methods pass bytes out of it, while length, position and seeking are refused with
 * NotSupportedException. The helpers size their work by the buffer's Length().
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ByteBufferStream : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ByteBuffer2 data;

    public ByteBufferStream()
    {
        this.data = new ByteBuffer2();
    }

    public override bool CanRead
    {
        get
        {
            return true;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }

    public override void Flush()
    {
    }

    public override long Length
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override long Position
    {
        get
        {
            throw new NotSupportedException();
        }

        set
        {
            throw new NotSupportedException();
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Reads at most the buffered amount: with 10 bytes held and count 16 it returns 10, and
        // with nothing held it returns 0, which Stream callers take as the end of data.
        int length = Math.Min(this.data.Length(), count);
        this.data.Read(buffer, offset, length, 0);
        return length;
    }

    public override int ReadByte()
    {
        if (this.data.Length() == 0)
        {
            return -1;
        }

        // Masking with 255 keeps the result in 0..255, so a byte 0xFF comes back as 255 and never
        // collides with the -1 end marker.
        return this.data.ReadBytes(1, 0)[0] & 255;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        this.data.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
        this.data.Write(new byte[] { value }, 0, 1);
    }

    public int ReadNextByte()
    {
        // Returns the buffered byte count rather than a byte value.
        return this.data.Length();
    }

    public int FillBuffer(byte[] buffer)
    {
        int num = Math.Min(this.data.Length(), buffer.Length);
        // Copies through CopyTo, not Read, and never more than buffer.Length bytes.
        this.data.CopyTo(buffer, 0, num, 0);
        return num;
    }

    public int ReadAll(byte[] buffer)
    {
        return this.Read(buffer, 0, buffer.Length);
    }

    public int SkipBytes(int count)
    {
        int num = Math.Min(this.data.Length(), count);
        this.data.Skip(num);
        return num;
    }

    public void WriteAll(byte[] buffer)
    {
        this.data.Write(buffer, 0, buffer.Length);
    }
}
