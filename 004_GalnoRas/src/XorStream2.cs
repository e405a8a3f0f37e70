/*
 * Wraps another stream and XOR-masks every byte read or written with a mask built from a seed and
 * the byte's absolute position. Since XOR with the same mask undoes itself, bytes written and then
 * read back at the same position with the same seed come out unchanged. Length, position, seeking,
 * flushing and truncation pass straight to the wrapped stream.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class XorStream2 : DataStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int key;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream baseStream;

    public XorStream2(Stream stream, int seed)
    {
        this.baseStream = stream;
        // The seed is XORed once with a fixed constant; Transform uses only the low byte of the
        // result.
        this.key = seed ^ -559030707;
    }

    public Stream BaseStream()
    {
        return this.baseStream;
    }

    public override bool CanRead
    {
        get
        {
            return this.BaseStream().CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return this.BaseStream().CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.BaseStream().CanWrite;
        }
    }

    public override void Flush2()
    {
        this.BaseStream().Flush();
    }

    public override long Length
    {
        get
        {
            return this.BaseStream().Length;
        }
    }

    public override long Position
    {
        get
        {
            return this.BaseStream().Position;
        }

        set
        {
            this.BaseStream().Position = value;
        }
    }

    private byte Transform(byte value, uint offset)
    {
        // The mask is the low 8 bits of key XOR offset, so masks repeat every 256 positions.
        byte mask = (byte)(this.key ^ (int)offset);
        return (byte)(value ^ mask);
    }

    public override void Write2(byte[] buffer, int offset, int count)
    {
        // Position is read before writing so each byte is masked with its own offset; encoding
        // goes into a new array, leaving the caller's buffer unmasked.
        uint position = (uint)this.Position;
        byte[] encoded = new byte[count];
        for (uint i = 0u; i < count; i++)
        {
            encoded[i] = this.Transform(buffer[i + offset], position + i);
        }

        this.BaseStream().Write(encoded, 0, count);
    }

    public override int Read2(byte[] buffer, int offset, int count)
    {
        // Position is captured before the read, and only the bytes actually read are unmasked in
        // place.
        uint position = (uint)this.Position;
        int read = this.BaseStream().Read(buffer, offset, count);
        for (int end = offset + read, i = offset; i < end; i++)
        {
            buffer[i] = this.Transform(buffer[i], position++);
        }

        return read;
    }

    public override long Seek2(long offset, int origin)
    {
        SeekOrigin seekOrigin;
        // Origins 0, 1 and 2 map to Begin, Current and End; any other value throws
        // ArgumentException.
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

        return this.BaseStream().Seek(offset, seekOrigin);
    }

    public override void TruncateTo(long length)
    {
        this.BaseStream().SetLength(length);
    }
}
