/// <summary>
/// Expands a sliding-window compressed stream. Decompress builds three HuffmanDecoder instances and
/// a code table over one BitReader. Decode then fills a window whose first 7168 bytes are a fixed
/// preset dictionary, so references can point back before the first real output byte. Each decoded
/// symbol is a literal, a copy of the byte 2, 4 or 6 places back, or a length and distance match.
/// Every byte placed in the window also goes to the output, either directly or through ExpandRun,
/// depending on the flag from reader.aiqc().
/// </summary>
internal sealed class LzhDecoder
{
    private int outputLength;
    private HuffmanDecoder distanceDecoder;
    private HuffmanDecoder lengthDecoder;
    private HuffmanDecoder symbolDecoder;
    private CodeTable2 codeTable;
    private LzhDecoder.DecoderState state;

    public LzhDecoder()
    {
    }

    public byte[] Decompress(byte[] data)
    {
        BitReader reader = new BitReader(data);
        bool expandRuns = reader.aiqc();
        state = default(LzhDecoder.DecoderState);
        state.Phase = LzhDecoder.DecoderState.Idle;
        distanceDecoder = new HuffmanDecoder(reader, 8);
        lengthDecoder = new HuffmanDecoder(reader, 8);
        outputLength = reader.aiqd(24);
        // codeTable is sized from outputLength, and symbolDecoder is built from codeTable.decf, so
        // these three lines must stay in this order.
        codeTable = new CodeTable2(outputLength);
        symbolDecoder = new HuffmanDecoder(reader, codeTable.decf);
        return Decode(expandRuns);
    }

    private byte[] Decode(bool expandRuns)
    {
        byte value;
        int position;
        // The window holds the preset 7168 bytes plus outputLength decoded bytes. Decoding stops
        // exactly when the window is full, so without run expansion the output is outputLength
        // bytes long.
        byte[] window = CreateWindow(outputLength + 7168);
        System.IO.MemoryStream output = new System.IO.MemoryStream(outputLength);
        int index;
        short symbol;
        int length, i, distance, start;
        byte[] result;
        try
        {
            position = 7168;
            while (position < window.Length)
            {
                symbol = symbolDecoder.DecodeSymbol();
                if (symbol < 256)
                {
                    value = (byte)symbol;
                }
                else if (symbol == codeTable.decb)
                {
                    index = position - 2;
                    value = window[index];
                }
                else if (symbol == codeTable.decc)
                {
                    index = position - 4;
                    value = window[index];
                }
                else if (symbol == codeTable.decd)
                {
                    index = position - 6;
                    value = window[index];
                }
                else
                {
                    int digitCount;
                    length = ReadLength(symbol, out digitCount);
                    distance = ReadDistance(digitCount);
                    if (distance >= 512)
                        length++;

                    // The copy starts at position - distance - length + 1, so its last source byte
                    // is at position - distance, always behind position. The long arithmetic
                    // catches starts before index 0 without int overflow. Example: position 8000,
                    // distance 1 and length 3 copy bytes 7997 to 7999.
                    if (distance <= 0 || length <= 0 || (long)position - distance - length + 1 < 0)
                        throw new System.IO.InvalidDataException();

                    start = position - distance - length + 1;
                    for (i = 0; i < length && position < window.Length; i++)
                    {
                        index = start + i;
                        value = window[index];
                        window[position++] = value;
                        if (expandRuns)
                        {
                            ExpandRun(ref state, value, output);
                        }
                        else
                        {
                            output.WriteByte(value);
                        }
                    }

                    continue;
                }

                window[position++] = value;
                if (expandRuns)
                {
                    ExpandRun(ref state, value, output);
                }
                else
                {
                    output.WriteByte(value);
                }
            }

            output.Close();
            result = output.ToArray();
        }
        finally
        {
            ((System.IDisposable)output).Dispose();
        }

        return result;
    }

    /// <summary>
    /// In the Idle phase set by Decompress, the first byte becomes the marker in PendingByte and is
    /// not output. After that, a marker followed by 0 outputs the marker itself; a marker followed
    /// by n &gt; 0 and then a byte outputs that byte n times; any other byte passes through.
    /// Example with marker M: A, M, 3, B gives A, B, B, B.
    /// </summary>
    private static void ExpandRun(ref LzhDecoder.DecoderState current, byte value, System.IO.MemoryStream output)
    {
        if (current.Phase == LzhDecoder.DecoderState.Normal)
        {
            if (value == current.PendingByte)
            {
                current.Phase = LzhDecoder.DecoderState.Escape;
                return;
            }

            output.WriteByte(value);
            return;
        }

        if (current.Phase == LzhDecoder.DecoderState.Escape)
        {
            if ((current.RunLength = value) == 0)
            {
                output.WriteByte(current.PendingByte);
                current.Phase = LzhDecoder.DecoderState.Normal;
                return;
            }

            current.Phase = LzhDecoder.DecoderState.RunPending;
            return;
        }

        if (current.Phase == LzhDecoder.DecoderState.RunPending)
        {
            for (int remaining = current.RunLength; remaining > 0; remaining--)
                output.WriteByte(value);

            current.Phase = LzhDecoder.DecoderState.Normal;
            return;
        }

        current.PendingByte = value;
        current.Phase = LzhDecoder.DecoderState.Normal;
    }

    /// <summary>
    /// Builds the preset dictionary: 32 × 96 two-byte pairs (high, low) fill 6144 bytes, then each
    /// byte value 0 to 255, written four times, fills the last 1024 bytes, ending at exactly 7168.
    /// </summary>
    private static byte[] CreateWindow(int size)
    {
        int position;
        byte[] window = new byte[size];
        position = 0;
        int value;
        for (int high = 0; high < 32; high++)
        {
            for (int low = 0; low < 96; low++)
            {
                window[position++] = (byte)high;
                window[position++] = (byte)low;
            }
        }

        for (value = 0; position < 7168 && value < 256; value++)
        {
            window[position++] = (byte)value;
            window[position++] = (byte)value;
            window[position++] = (byte)value;
            window[position++] = (byte)value;
        }

        return window;
    }

    /// <summary>
    /// Reads digitCount symbols as base-8 digits, most significant first, and adds 1, so the
    /// smallest distance is 1. Example: digits 1 and 5 give 13, which is returned as 14.
    /// </summary>
    private int ReadDistance(int digitCount)
    {
        int distance = 0;
        for (int remaining = digitCount; remaining > 0; remaining--)
        {
            int digit = distanceDecoder.DecodeSymbol();
            distance <<= 3;
            distance |= digit;
        }

        distance++;
        return distance;
    }

    /// <summary>
    /// The match symbol supplies the distance digit count and the first 2-bit group: (symbol - 256)
    /// / 8 + 1 is the digit count, and the remainder by 8 is the group. Bit 4 of a group means
    /// another group follows from lengthDecoder, and the two low bits are appended to the length.
    /// Example: symbol 269 gives 13, so two digits and group 5 (continue, bits 01); a next group of
    /// 2 stops, giving (1 &lt;&lt; 2 | 2) + 2 = 8.
    /// </summary>
    private int ReadLength(short symbol, out int digitCount)
    {
        digitCount = 0;
        int continueBit = 4;
        bool isFirst = symbol >= 0;
        int length = 0;
        int digit;
        bool isLast;
        do
        {
            if (isFirst)
            {
                digit = symbol - 256;
                isFirst = false;
                digitCount = digit / 8 + 1;
                digit %= 8;
            }
            else
            {
                digit = lengthDecoder.DecodeSymbol();
            }

            isLast = (digit & continueBit) == 0;
            digit &= ~continueBit;
            length <<= 2;
            length |= digit;
        }
        while (!isLast);

        length += 2;
        return length;
    }

    private struct DecoderState
    {
        public byte PendingByte;
        public byte RunLength;
        public byte Phase;
        public static byte Idle = 100;
        public static byte Normal = 0;
        public static byte Escape = 1;
        public static byte RunPending = 2;
    }
}
