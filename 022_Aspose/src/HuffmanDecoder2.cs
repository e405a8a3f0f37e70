/*
 * Decodes JPEG Huffman-coded data from the JpegStreamReader taken from the frame header. Bits are
 * kept in a caller-owned BitBuffer passed by ref, so the unread bit state carries over from one
 * call to the next. FillBitBuffer loads bytes, turns stuffed 0xFF 0x00 pairs into 0xFF data and
 * stops at markers. TryDecodeSymbol first tries an 8-bit lookahead table, then falls back to
 * ReadCode's canonical code walk. Subclasses supply DecodeBlock and Reset, and ExtendValue turns
 * received magnitude bits into signed values.
 */
#region Using Directives

using Aspose.PSD.FileFormats.Jpeg;

#endregion

internal abstract class HuffmanDecoder2
{
    protected readonly JpegStreamReader _input;

    /// <summary>
    /// Bit reader mask length array.
    /// </summary>
    protected readonly int[] _maskLength;

    /// <summary>
    /// Abstract decoder constructor by frame header.
    /// </summary>
    /// <param name="segment">Frame header.</param>
    protected HuffmanDecoder2(FrameHeader2 segment)
    {
        _segment = segment;
        _input = segment.aswl();
        _maskLength = new int[10];
    }

    /// <summary>
    /// Frame header.
    /// </summary>
    protected FrameHeader2 _segment;

    /// <summary>
    /// Bit masks.
    /// </summary>
    private static readonly int[] bit_masks = new[] { 0x0000, -1, -3, -7, -15, -31, -63, -127, -255, -511, -1023, -2047, -4095, -8191, -16383, -32767 };

    /// <summary>
    /// Bit complement masks.
    /// </summary>
    private static readonly int[] bit_compl_sub = new[] { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192, 16384 };

    public abstract int DecodeBlock(short[][] blocks);

    public abstract void Reset();

    public FrameHeader2 GetSource()
    {
        return _segment;
    }

    public bool TryDecodeSymbol(EntropyTable searchTable, ref int value, ref HuffmanDecoder2.BitBuffer valueBitInfo)
    {
        int count = 0;
        bool check_remain_byte = false;

        if (valueBitInfo.Count < 8)
        {
            if (!this.FillBitBuffer(ref valueBitInfo, 0))
            {
                value = -1;
                return false;
            }

            // Fewer than 8 bits after a fill means a marker stopped the fill, so the lookahead is
            // skipped and ReadCode starts from a single bit.
            if (valueBitInfo.Count < 8)
            {
                count = 1;
                check_remain_byte = true;
            }
        }

        // fast decoding
        if (!check_remain_byte)
        {
            // Peeks the next 8 unread bits; with Count 20 the value is shifted right by 12. A
            // stored length of 0 means the code is longer than 8 bits, so the slow path then
            // starts at 9 bits.
            int remain_value = valueBitInfo.Count - 8;
            int bit = (valueBitInfo.Value >> remain_value) & 0xff;
            if ((count = searchTable.GetLookNbits()[bit]) != 0)
            {
                valueBitInfo.Count = valueBitInfo.Count - count;
                value = searchTable.GetLookSym()[bit];
                return true;
            }

            count = 9;
        }

        value = ReadCode(ref valueBitInfo, searchTable, count);

        if (value < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Turns count raw bits into a signed value: values below 2^(count-1) are negative. For count 3
    /// and value 2, 2 is below 4, so the result is 2 + (-7) = -5; value 5 stays 5.
    /// </summary>
    protected static int ExtendValue(int value, int count)
    {
        if (value >= bit_compl_sub[count])
        {
            return value;
        }

        return value + bit_masks[count];
    }

    /// <summary>
    /// Consumes count bits from the top of the unread bits without checking Count, so callers must
    /// first make sure enough bits are there, as EnsureBits does.
    /// </summary>
    protected static int ReceiveBits(int count, ref BitBuffer valueBitInfo)
    {
        valueBitInfo.Count -= count;

        return (valueBitInfo.Value >> valueBitInfo.Count) & ((1 << count) - 1);
    }

    /// <summary>
    /// The buffer is passed by value, so the bits are read but Count is left unchanged.
    /// </summary>
    protected static int PeekBits(int count, BitBuffer valueBitInfo)
    {
        int remained = valueBitInfo.Count - count;
        return (valueBitInfo.Value >> remained) & ((1 << count) - 1);
    }

    protected bool EnsureBits(int count, ref BitBuffer valueBitInfo)
    {
        if (valueBitInfo.Count >= count)
        {
            return true;
        }

        return this.FillBitBuffer(ref valueBitInfo, count);
    }

    /// <summary>
    /// Reads initialCount bits, then appends one bit at a time while the code exceeds the maximum
    /// code of its length. The symbol is then found at code plus the value offset for that length.
    /// Returns -1 if bits can't be ensured, and 0 once the length passes 16.
    /// </summary>
    private int ReadCode(ref BitBuffer valueBitInfo, EntropyTable searchTable, int initialCount)
    {
        int count = initialCount;
        if (!EnsureBits(count, ref valueBitInfo))
        {
            return -1;
        }

        int code = ReceiveBits(count, ref valueBitInfo);
        while (code > searchTable.GetMaxCode()[count])
        {
            code <<= 1;
            if (!EnsureBits(1, ref valueBitInfo))
            {
                return -1;
            }

            code |= ReceiveBits(1, ref valueBitInfo);
            count += 1;
        }

        if (count > 16)
        {
            return 0;
        }
        
        return searchTable.GetHuffVal()[code + searchTable.GetValPtr()[count]];
    }

    // Load more 24-bit of data or most significant bit of remain data
    protected bool FillBitBuffer(ref BitBuffer valueBitInfo, int size)
    {
        int marker;
        if (_input.PendingMarker == 0)
        {
            // Count stays below 25 before each added byte, so at most 32 bits are held. Only the
            // low Count bits of Value are meaningful; older bits shift out the top.
            while (valueBitInfo.Count < 25) // Do we need to fill?
            {
                _input.ReadByte(out marker);

                // Repeated 0xFF fill bytes are skipped. A following 0x00 marks a stuffed 0xFF data
                // byte, while any other byte is a marker: it is saved as pending and filling
                // stops.
                if (marker == 0xFF)
                {
                    while (marker == 0xFF)
                    {
                        _input.ReadByte(out marker);
                    }

                    if (marker == 0x00)
                    {
                        marker = 0xFF;
                    }
                    else
                    {
                        _input.SetPendingMarker(marker);
                        break;
                    }
                }

                valueBitInfo.Value = (valueBitInfo.Value << 8) | marker;
                valueBitInfo.Count += 8;
            }
        }

        // Once a marker blocks further reads and the caller needs more bits than remain, zero bits
        // are shifted in and Count is raised to 25, so decoding can finish without real data.
        if (_input.PendingMarker() != 0 && size > valueBitInfo.Count)
        {
            valueBitInfo.Value <<= 25 - valueBitInfo.Count; // add fill zero bits
            valueBitInfo.Count = 25; // mark extend valueBitInfo.Count to big enough value
        }

        return true;
    }

    /// <summary>
    /// Value holds the buffered bits, and Count tells how many of its low bits are still unread.
    /// </summary>
    internal struct BitBuffer
    {
        public int Value;
        public int Count;
    }
}
