/// <summary>
/// Decodes Huffman-coded symbols from a bit buffer that is filled byte by byte from the InputReader
/// taken from a ByteSource. TryDecode first looks the next 8 bits up in a table and otherwise falls
/// back to DecodeSlow, which grows the code one bit at a time. Both take bits through ConsumeBits,
/// and FillBuffer tops the buffer up to 25 bits when it runs low.
/// </summary>
internal abstract class DecoderBase2
{
    protected readonly InputReader rangeDecoder;
    protected readonly int[] positionSlots;
    protected ByteSource    stream;
    protected int   baseOffset;
    protected HuffmanTable3[]  lenTables;
    protected HuffmanTable3[]  distTables;
    /// <summary>
    /// Pending bits are the low `bits` bits of `code`, read from the most significant end; as a
    /// struct, helpers taking it by value work on a copy.
    /// </summary>
    private RangeState _buffer;

    private static readonly int[] _extendOffsets = new int[] { 0, -1, -3, -7, -15, -31, -63, -127, -255, -511, -1023, -2047, -4095, -8191, -16383, -32767 };
    private static readonly int[] _extendThresholds = new int[] { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192, 16384 };

    protected DecoderBase2(ByteSource reader)
    {
        stream = reader;
        rangeDecoder = reader.jqm();
        positionSlots = new int[10];
    }
    public abstract int DecodeSymbols(short[][] arrays);

    public ByteSource GetStream()
    {
        return stream;
    }
    public bool TryDecode(HuffmanTable3 table, out int value)
    {
        int code = 0;
        bool eof = false;
        // With fewer than 8 bits even after a fill, the table lookup is skipped and DecodeSlow
        // starts from a single bit.
        if (_buffer.bits < 8)
        {
            if (!FillBuffer(0))
            {
                value = -1;
                return false;
            }
            if (_buffer.bits < 8)
            {
                code = 1;
                eof = true;
            }
        }
        if (!eof)
        {
            int memo = DecoderBase2.PeekBits(8, _buffer);
            // A nonzero t() entry is the number of bits to consume and n() gives the symbol; zero
            // means a longer code, so DecodeSlow starts at 9 bits.
            if ((code = table.t()[memo]) != 0)
            {
                ConsumeBits(code);
                value = table.n()[memo];
                return true;
            }
            code = 9;
        }
        value = DecodeSlow(table, code);
        if (value < 0)
            return false;
        return true;
    }
    /// <summary>
    /// Turns a size-bit value into a signed one, where values below 2^(size-1) are negative: size
    /// 3, v 2 is under threshold 4, so 2 + (-7) = -5, while v 5 stays 5; size 16 gives -32768.
    /// </summary>
    protected static int ComputeDistance(int v, int size)
    {
        if (size == 16)
            return _extendOffsets[15] - 1;
        if (v >= _extendThresholds[size])
            return v;
        return v + _extendOffsets[size];
    }
    protected static int ReadBits(int size, RangeState buffer)
    {
        buffer.bits -= size;
        return (buffer.code >> buffer.bits) & ((1 << size) - 1);
    }
    protected static int PeekBits(int size, RangeState buffer)
    {
        int nextBufferSize = buffer.bits - size;
        return (buffer.code >> nextBufferSize) & ((1 << size) - 1);
    }
    protected static bool IsValid(int token)
    {
        return InputReader.ipp(token);
    }
    protected bool EnsureBits(int size)
    {
        return _buffer.bits >= size || FillBuffer(size);
    }
    protected virtual int ReadLeadByte()
    {
        return (byte)rangeDecoder.d(false);
    }
    protected virtual void ResetState()
    {
        _buffer = default(RangeState);
        baseOffset = stream.t();
        ReadLeadByte();
        ArrayCloner.v<int>(positionSlots);
    }
    protected int ConsumeBits(int size)
    {
        // ReadBits lowers the count only on its copy, so the real count is lowered here.
        int result = ReadBits(size, _buffer);
        _buffer.bits -= size;
        return result;
    }
    protected void ResetRange()
    {
        _buffer = default(RangeState);
    }
    private int DecodeSlow(HuffmanTable3 table, int code)
    {
        int bits = code;
        if (!EnsureBits(bits))
            return -1;
        int bitVal = ConsumeBits(bits);
        // Appends one bit while the value exceeds B() at the current length; the final value plus
        // b() at that length indexes oel().
        for (; bitVal > table.B()[bits]; bitVal |= ConsumeBits(1),bits++)
        {
            bitVal <<= 1;
            if (!EnsureBits(1))
                return -1;
        }
        // Codes longer than 16 bits give 0.
        if (bits > 16)
            return 0;
        return table.oel()[bitVal + table.b()[bits]];
    }
    private bool FillBuffer(int size)
    {
        InputReader stream = rangeDecoder;
        RangeState buffer = _buffer;
        if (stream.v() == 0)
        {
            while (buffer.bits < 25)
            {
                stream.v(out int b);
                // A run of 0xFF followed by 0x00 reads as one 0xFF; followed by any other byte,
                // that byte goes back via stream.v(b) and filling stops.
                if (b == 255)
                {   
                    do
                    {
                        stream.v(out b);
                    } while (b == 255);

                    if (b == 0)
                    {
                        b = 255;
                    }
                    else
                    {
                        stream.v(b);
                        break;
                    }
                }
                buffer.code = (buffer.code << 8) | b;
                buffer.bits += 8;
            }
        }
        // When stream.v() is nonzero and too few bits remain, zero bits are shifted in to reach
        // 25.
        if (stream.v() != 0 && size > buffer.bits)
        {
            buffer.code <<= (25 - buffer.bits);
            buffer.bits = 25;
        }
        _buffer = buffer;
        return true;
    }
    internal struct RangeState
    {
        public int code;
        public int bits;
    }
}
