/// <summary>
/// Decodes Huffman coded symbols from a segment bit stream
/// </summary>
internal abstract class HuffmanDecoder
{
    /// <summary>
    /// These are the per-bit-count values that ApplyOffset adds, indexed by the bit count passed to
    /// it.
    /// </summary>
    private static readonly int[] _extendOffsets;

    /// <summary>
    /// These are the per-bit-count limits: ApplyOffset adds the offset only to values below the
    /// limit for that bit count.
    /// </summary>
    private static readonly int[] _extendThresholds;

    /// <summary>
    /// The segment reader
    /// </summary>
    protected readonly JpegSegmentReader SegmentReader;

    /// <summary>
    /// The per component values
    /// </summary>
    protected readonly int[] Values;

    /// <summary>
    /// The decoder state
    /// </summary>
    protected DecoderState2 State;

    /// <summary>
    /// The segment reader is taken from the state once, so every Refill reads from the source the
    /// state held at construction.
    /// </summary>
    protected HuffmanDecoder(DecoderState2 state)
    {
        State = state;
        SegmentReader = state.GetSource();
        Values = new int[10];
    }

    public abstract int BuildTables(short[][] tables);

    public abstract void Reset();

    public DecoderState2 GetContext()
    {
        return State;
    }

    /// <summary>
    /// Decodes the next symbol.
    /// </summary>
    /// <param name="table">The Huffman table</param>
    /// <param name="symbol">The decoded symbol, or -1</param>
    /// <param name="buffer">The bit buffer</param>
    /// <returns>True if a symbol was decoded</returns>
    public bool TryDecode(HuffmanTable2 table, ref int symbol, ref BitBuffer buffer)
    {
        // A fast lookup needs 8 buffered bits. If fewer remain after refilling, the slow path
        // starts from a 1-bit code instead.
        int length = 0;
        bool slowPath = false;
        if (buffer.Count < 8)
        {
            if (!Refill(ref buffer, 0))
            {
                symbol = -1;
                return false;
            }

            if (buffer.Count < 8)
            {
                length = 1;
                slowPath = true;
            }
        }

        if (!slowPath)
        {
            // For example, with Count 20 the shift is 12, and index is the next 8 unread bits,
            // which are bits 19 to 12 of Value.
            int shift = buffer.Count - 8;
            int index = (buffer.Value >> shift) & 255;
            length = table.GetFastLengths()[index];
            // A zero length means the code is longer than 8 bits. The slow path then resumes at 9
            // bits, and nothing has been consumed yet.
            if (length != 0)
            {
                buffer.Count -= length;
                symbol = table.GetFastSymbols()[index];
                return true;
            }

            length = 9;
        }

        // DecodeSlow returns -1 only when bits cannot be ensured. In that case symbol is -1 and
        // failure is reported.
        symbol = DecodeSlow(ref buffer, table, length);
        if (symbol < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns value plus the offset for bitCount when value is below that bit count's threshold;
    /// otherwise value is returned unchanged.
    /// </summary>
    protected static int ApplyOffset(int value, int bitCount)
    {
        if (value < _extendThresholds[bitCount])
        {
            return value + _extendOffsets[bitCount];
        }

        return value;
    }

    /// <summary>
    /// Consumes count bits from the top of the unread bits. For example, with Count 10 and count 3,
    /// Count becomes 7 and bits 9 to 7 are returned.
    /// </summary>
    protected static int ReadBits(int count, ref BitBuffer buffer)
    {
        buffer.Count -= count;
        return (buffer.Value >> buffer.Count) & ((1 << count) - 1);
    }

    /// <summary>
    /// Works the same way as ReadBits, but the buffer is passed by value, so no bits are consumed.
    /// </summary>
    protected static int PeekBits(int count, BitBuffer buffer)
    {
        int shift = buffer.Count - count;
        return (buffer.Value >> shift) & ((1 << count) - 1);
    }

    protected bool EnsureBits(int count, ref BitBuffer buffer)
    {
        if (buffer.Count >= count)
        {
            return true;
        }

        return Refill(ref buffer, count);
    }

    /// <summary>
    /// Reads startLength bits, then appends one bit at a time while the code is above the table's
    /// maximum for its length. The final code plus that length's value offset indexes the symbol
    /// table. Past 16 bits it yields symbol 0 rather than failing.
    /// </summary>
    private int DecodeSlow(ref BitBuffer buffer, HuffmanTable2 table, int startLength)
    {
        int length = startLength;
        if (!EnsureBits(length, ref buffer))
        {
            return -1;
        }

        int code = ReadBits(length, ref buffer);
        while (code > table.GetMaxCode()[length])
        {
            code <<= 1;
            if (!EnsureBits(1, ref buffer))
            {
                return -1;
            }

            code |= ReadBits(1, ref buffer);
            length++;
        }

        if (length > 16)
        {
            return 0;
        }

        return table.GetSymbols()[code + table.GetValOffset()[length]];
    }

    /// <summary>
    /// Tops the buffer up to at least 25 bits unless a marker is pending. An 0xFF byte followed by
    /// 0x00 stands for a data byte 0xFF, and repeated 0xFF bytes are skipped. Any other byte after
    /// them is kept as the pending marker and ends reading. Once a marker is pending, a request for
    /// more bits than remain is met by shifting in zero bits up to 25. Every path returns true.
    /// </summary>
    protected bool Refill(ref BitBuffer buffer, int required)
    {
        if (SegmentReader.GetPendingMarker() == 0)
        {
            while (buffer.Count < 25)
            {
                int value = 0;
                SegmentReader.ReadByte(out value);
                if (value == 255)
                {
                    do
                    {
                        SegmentReader.ReadByte(out value);
                    }
                    while (value == 255);

                    if (value == 0)
                    {
                        value = 255;
                    }
                    else
                    {
                        SegmentReader.SetPendingMarker(value);
                        break;
                    }
                }

                buffer.Value = (buffer.Value << 8) | value;
                buffer.Count += 8;
            }
        }

        if (SegmentReader.GetPendingMarker() != 0 && required > buffer.Count)
        {
            buffer.Value <<= 25 - buffer.Count;
            buffer.Count = 25;
        }

        return true;
    }

    internal struct BitBuffer
    {
        /// <summary>
        /// The unread bits are the low Count bits of Value, and the most significant of them is
        /// read first. Bits above them are stale.
        /// </summary>
        public int Value;

        public int Count;
    }
}
