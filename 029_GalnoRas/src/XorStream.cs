/*
 * Wraps another stream and XORs every byte read or written with a mask built from the key and the
 * byte's absolute position. Because XOR undoes itself, the same key and offsets turn stored bytes
 * back into the original. Length, position, seeking and truncation pass straight to the wrapped
 * stream.
 */
using System;
using System.IO;

internal sealed class XorStream : ByteStream
{
    private readonly int key;
    private readonly Stream baseStream;

    public XorStream(Stream baseStream, int key)
    {
        this.baseStream = baseStream;
        // The given key is combined with a fixed constant, and masks are built from this stored
        // result.
        this.key = key ^ -559030707;
    }

    public Stream BaseStream()
    {
        return baseStream;
    }

    public override bool CanRead
    {
        get { return BaseStream().CanRead; }
    }

    public override bool IsReady
    {
        get { return BaseStream().CanSeek; }
    }

    public override bool CanWrite
    {
        get { return BaseStream().CanWrite; }
    }

    public override void Flush()
    {
        BaseStream().Flush();
    }

    public override long Length
    {
        get { return BaseStream().Length; }
    }

    public override long Position
    {
        get { return BaseStream().Position; }
    }

    public override void Skip(long value)
    {
        BaseStream().Position = value;
    }

    private byte Transform(byte value, uint position)
    {
        // Only the low byte of key ^ position counts. With a stored key whose low byte is 0x10 and
        // position 3, the mask is 0x13, which turns 0x41 into 0x52 and back again.
        byte mask = (byte)(key ^ (int)position);
        return (byte)(value ^ mask);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Masks use the position before the write, and the caller's buffer is left unchanged
        // because output is a separate copy.
        uint position = (uint)Position;
        byte[] output = new byte[count];
        for (uint i = 0u; i < count; i++)
        {
            output[i] = Transform(buffer[i + offset], position + i);
        }
        BaseStream().Write(output, 0, count);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        uint position = (uint)Position;
        // Only the bytes actually read are unmasked in place, each with the offset it was read
        // from.
        int read = BaseStream().Read(buffer, offset, count);
        int end = offset + read;
        for (int i = offset; i < end; i++)
        {
            buffer[i] = Transform(buffer[i], position++);
        }
        return read;
    }

    /// <summary>
    /// Origins 0, 1 and 2 mean begin, current and end; any other value throws ArgumentException.
    /// </summary>
    public override long Seek2(long offset, int origin)
    {
        SeekOrigin seekOrigin;
        switch (origin)
        {
            case 0:
                seekOrigin = SeekOrigin.Begin;
                break;
            case 1:
                seekOrigin = SeekOrigin.Current;
                break;
            case 2:
                seekOrigin = SeekOrigin.End;
                break;
            default:
                throw new ArgumentException();
        }
        return BaseStream().Seek(offset, seekOrigin);
    }

    public override void Truncate(long length)
    {
        BaseStream().SetLength(length);
    }
}
