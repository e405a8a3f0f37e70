/*
 * Wraps a Stream to read and write little-endian integers, with an eight-byte scratch buffer
 * shared by every call, so calls on one instance must not overlap. Fixed-width reads loop until
 * the whole value arrives and throw EndOfStreamException if the stream ends first. ReadByte and
 * the ReadBytes overload that reports a count issue a single Read instead. Writes lay out bytes
 * lowest first and hand them straight to the stream.
 */
using System.IO;

internal sealed class BinaryStream
{
    private readonly byte[] _tmp;
    private readonly Stream _stream;

    public BinaryStream(Stream stream)
    {
        _stream = stream;
        // Eight bytes, the widest value read or written here.
        _tmp = new byte[sizeof(double)];
    }
        
    public long Seek(long offset)
    {
        // Offsets are absolute, counted from the start of the stream.
        return _stream.Seek(offset, SeekOrigin.Begin);
    }

    public byte ReadByte()
    {
        _stream.Read(_tmp, 0, 1);
        return _tmp[0];
    }

    public ushort ReadUInt16()
    {
        FillTmp(2);
        // Bytes 0x34, 0x12 combine to 0x1234.
        return (ushort)(_tmp[0] | _tmp[1] << 8);
    }

    public int ReadInt32()
    {
        FillTmp(4);
        return (int)(_tmp[0] | _tmp[1] << 8 | _tmp[2] << 16 | _tmp[3] << 24);
    }

    public uint ReadUInt32()
    {
        FillTmp(4);
        return (uint)(_tmp[0] | _tmp[1] << 8 | _tmp[2] << 16 | _tmp[3] << 24);
    }

    public long ReadInt64()
    {
        FillTmp(8);

        uint low = (uint)(_tmp[0] | _tmp[1] << 8 | _tmp[2] << 16 | _tmp[3] << 24);
        uint high = (uint)(_tmp[4] | _tmp[5] << 8 | _tmp[6] << 16 | _tmp[7] << 24);
            
        // low is a uint, so it widens to long without sign extension and cannot overwrite the high
        // half even when its top bit is set.
        return ((long)high << 32) | low;
    }

    public ulong ReadUInt64()
    {
        FillTmp(8);

        uint low = (uint)(_tmp[0] | _tmp[1] << 8 | _tmp[2] << 16 | _tmp[3] << 24);
        uint high = (uint)(_tmp[4] | _tmp[5] << 8 | _tmp[6] << 16 | _tmp[7] << 24);

        return ((ulong)high << 32) | low;
    }

    public byte[] ReadBytes(int count)
    {
        byte[] result = new byte[count];
        ReadFull(result, count);
        return result;
    }

    public byte[] ReadBytes(int count, out int readLength)
    {
        byte[] result = new byte[count];
        // One Read may return fewer than count bytes before the end; bytes beyond readLength in
        // the returned array stay zero.
        readLength = _stream.Read(result, 0, count);
        return result;
    }

    private int ReadFull(byte[] buffer, int count)
    {
        int total = 0, n;
        // Stops once count bytes are in or Read returns 0 at end of stream, so the total can be
        // short.
        while (total < count && (n = _stream.Read(buffer, total, count - total)) > 0)
            total += n;
        return total;
    }

    private void FillTmp(int count)
    {
        if (ReadFull(_tmp, count) < count)
            throw new EndOfStreamException();
    }
    
    public void Write(byte x)
    {
        unchecked
        {
            this._tmp[0] = x;
            this._stream.Write(this._tmp, 0, 1);
        }
    }

    public void Write(ushort x)
    {
        unchecked
        {
            this._tmp[0] = (byte)x;
            // Shifting then truncating takes the next byte up, so 0x1234 writes 0x34 then 0x12.
            this._tmp[1] = (byte)(x >> 0x08);
            this._stream.Write(this._tmp, 0, 2);
        }
    }

    public void Write(int x)
    {
        unchecked
        {
            this._tmp[0] = (byte)x;
            this._tmp[1] = (byte)(x >> 0x08);
            this._tmp[2] = (byte)(x >> 0x10);
            this._tmp[3] = (byte)(x >> 0x18);
            this._stream.Write(this._tmp, 0, 4);
        }
    }

    public void Write(long x)
    {
        unchecked
        {
            this._tmp[0] = (byte)x;
            this._tmp[1] = (byte)(x >> 0x08);
            this._tmp[2] = (byte)(x >> 0x10);
            this._tmp[3] = (byte)(x >> 0x18);
            this._tmp[4] = (byte)(x >> 0x20);
            this._tmp[5] = (byte)(x >> 0x28);
            this._tmp[6] = (byte)(x >> 0x30);
            this._tmp[7] = (byte)(x >> 0x38);
            this._stream.Write(this._tmp, 0, 8);
        }
    }

    public void Write(uint x)
    {
        unchecked
        {
            this._tmp[0] = (byte)x;
            this._tmp[1] = (byte)(x >> 0x08);
            this._tmp[2] = (byte)(x >> 0x10);
            this._tmp[3] = (byte)(x >> 0x18);
            this._stream.Write(this._tmp, 0, 4);
        }
    }

    public void Write(byte[] bytes)
    {
        this._stream.Write(bytes, 0, bytes.Length);
    }

    public void Flush()
    {
    }
}
