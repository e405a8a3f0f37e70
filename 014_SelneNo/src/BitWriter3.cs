/// <summary>
/// Packs bits most-significant first into a caller-supplied byte list, from the offset given to
/// Attach up to its limit; Attach must run first and Flush ends the stream. WriteBits passes single
/// bits to Encode, which fills the low byte of _bitBuffer from bit 7 downward. When that byte is
/// full, Write shifts it into the high byte and stores it. After any stored 0xFF byte, the next
/// byte takes only 7 bits, so its top bit stays 0.
/// </summary>
internal sealed class BitWriter3
{
    private int _position;
    private int _limit;
    private int _byteCount;
    private uint _bitBuffer;
    private uint _bitCount;
    private System.Collections.Generic.IList<byte> _buffer;

    public int GetPosition()
    {
        return this._position;
    }

    public void SetPosition(int value)
    {
        this._position = value;
    }

    public int GetLimit()
    {
        return this._limit;
    }

    public void SetLimit(int value)
    {
        this._limit = value;
    }

    public int GetByteCount()
    {
        return this._byteCount;
    }

    public void SetByteCount(int value)
    {
        this._byteCount = value;
    }

    public uint GetBitBuffer()
    {
        return this._bitBuffer;
    }

    public void SetBitBuffer(uint value)
    {
        this._bitBuffer = value;
    }

    public uint GetBitCount()
    {
        return this._bitCount;
    }

    public void SetBitCount(uint value)
    {
        this._bitCount = value;
    }

    public System.Collections.Generic.IList<byte> GetBuffer()
    {
        return this._buffer;
    }

    public void SetBuffer(System.Collections.Generic.IList<byte> value)
    {
        this._buffer = value;
    }

    /// <summary>
    /// Write stops once the byte count reaches pos + len, so at most len bytes are written. For
    /// example, pos 10 and len 4 give writes at 10, 11, 12 and 13 only. A bit count of 8 means the
    /// current byte is still empty.
    /// </summary>
    public static void Attach(BitWriter3 obj, System.Collections.Generic.IList<byte> buf, int pos, int len)
    {
        obj.SetPosition(pos);
        obj.SetLimit(pos + len);
        obj.SetByteCount(pos);
        obj.SetBuffer(buf);
        obj.SetBitBuffer(0);
        obj.SetBitCount(8);
    }

    public static void WriteBits(BitWriter3 obj, int c, int len)
    {
        // Walks from bit len-1 down to bit 0, so c 5 with len 3 writes 1, 0, 1; a len of 0 or less
        // writes nothing.
        for (int i = len - 1; i < len && i >= 0; i--)
        {
            Encode(obj, (c >> i) & 1);
        }
    }

    public static bool Flush(BitWriter3 obj)
    {
        obj.SetBitCount(0);
        if (!Write(obj))
        {
            return false;
        }

        // A final 0xFF byte is followed by one zero byte, the same as any other 0xFF in the
        // stream.
        if (obj.GetBitCount() == 7)
        {
            obj.SetBitCount(0);
            if (!Write(obj))
            {
                return false;
            }
        }

        return true;
    }

    public static int GetWrittenLength(BitWriter3 obj)
    {
        // Counts the bytes stored since Attach; pos 10 followed by three stores gives 13 - 10 = 3.
        return obj.GetByteCount() - obj.GetPosition();
    }

    private static void Encode(BitWriter3 obj, int c)
    {
        // A bit count of 0 means the byte is full. Write's result is not checked here, so a full
        // buffer is reported only through Flush.
        if (obj.GetBitCount() == 0)
        {
            Write(obj);
        }

        obj.SetBitCount(obj.GetBitCount() - 1);
        obj.SetBitBuffer(obj.GetBitBuffer() | (uint)(c << (int)obj.GetBitCount()));
    }

    private static bool Write(BitWriter3 obj)
    {
        obj.SetBitBuffer((obj.GetBitBuffer() << 8) & 0xFFFFu);
        // Comparing with 0xFF00 tests whether the byte just shifted up is 0xFF.
        obj.SetBitCount(obj.GetBitBuffer() == 0xFF00 ? (uint)7 : 8);
        if (obj.GetByteCount() >= obj.GetLimit())
        {
            return false;
        }

        var buffer = obj.GetBuffer();
        var index = obj.GetByteCount();
        obj.SetByteCount(index + 1);
        buffer[index] = (byte)(obj.GetBitBuffer() >> 8);
        return true;
    }
}
