/// <summary>
/// Decodes a bit-packed stream: a run-length flag, decoders for offset and length digits, a length
/// read with ciov(24), a symbol decoder sized by LzOptions, then symbols. Decompress stores this
/// per-call state in fields that DecodeData then consumes, so an instance serves one decode at a
/// time. Output bytes are appended to a window that begins with 7168 preset bytes, so
/// back-references can reach into that preset area. Each byte is either written straight out or
/// passed through the run-length stage.
/// </summary>
internal sealed class StreamDecompressor
{
    private int decodedLength;
    private HuffmanDecoder3 offsetDecoder;
    private HuffmanDecoder3 lengthDecoder;
    private HuffmanDecoder3 symbolDecoder;
    private LzOptions options;
    private DecoderState decoderState;
    public byte[] Decompress(byte[] data)
    {
        BitReader2 reader = new BitReader2(data);
        bool useRunLength = reader.ciou();
        this.decoderState = default(DecoderState);
        this.decoderState.state = DecoderState.StartMarker;
        this.offsetDecoder = new HuffmanDecoder3(reader, 8);
        this.lengthDecoder = new HuffmanDecoder3(reader, 8);
        this.decodedLength = reader.ciov(24);
        this.options = new LzOptions(this.decodedLength);
        this.symbolDecoder = new HuffmanDecoder3(reader, this.options.caor);
        return this.DecodeData(useRunLength);
    }
    private byte[] DecodeData(bool useRunLength)
    {
        byte value = 0;
        // The window holds the preset area plus exactly decodedLength bytes, and the loop stops
        // when it is full; for a length of 100 it is 7268 bytes, and writing runs from 7168 to
        // 7267.
        byte[] window = CreateWindow(this.decodedLength + 7168);
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(decodedLength))
        {
            int position = 7168;
            while (position < window.Length)
            {
                short symbol = this.symbolDecoder.DecodeSymbol();
                // Symbols below 256 are literal bytes, and the three special symbols from
                // LzOptions copy the byte 2, 4 or 6 positions back.
                if (symbol < 256)
                {
                    value = (byte)symbol;
                }
                else if (symbol == this.options.caon)
                {
                    int source = position - 2;
                    value = window[source];
                }
                else if (symbol == this.options.caoo)
                {
                    int source = position - 4;
                    value = window[source];
                }
                else if (symbol == this.options.caop)
                {
                    int source = position - 6;
                    value = window[source];
                }
                else
                {
                    int offsetDigits;
                    int length = this.ReadLength(symbol, out offsetDigits);
                    int offset = this.ReadOffset(offsetDigits);
                    // Offsets of 512 or more add one to the match length.
                    if (offset >= 512)
                    {
                        length++;
                    }
                    // The source starts offset + length - 1 bytes back; at position 8000 with
                    // offset 10 and length 3, positions 7988 to 7990 go to 8000 to 8002.
                    int start = position - offset - length + 1;
                    for (int i = 0; i < length; i++)
                    {
                        int source = start + i;
                        value = window[source];
                        window[position++] = value;
                        if (useRunLength)
                        {
                            ApplyRunLength(ref this.decoderState, value, memoryStream);
                        }
                        else
                        {
                            memoryStream.WriteByte(value);
                        }
                    }
                    // Match bytes are already stored and written, so the single-byte step below is
                    // skipped.
                    continue;
                }
                window[position++] = value;
                if (useRunLength)
                {
                    ApplyRunLength(ref this.decoderState, value, memoryStream);
                }
                else
                {
                    memoryStream.WriteByte(value);
                }
            }
            memoryStream.Close();
            return memoryStream.ToArray();
        }
    }
    private static void ApplyRunLength(ref DecoderState current, byte value, System.IO.MemoryStream output)
    {
        // Idle means normal output: a byte equal to the marker is held back and moves the state to
        // Pending.
        if (current.state == DecoderState.Idle)
        {
            if (value == current.lastByte)
            {
                current.state = DecoderState.Pending;
                return;
            }
            output.WriteByte(value);
            return;
        }
        else if (current.state == DecoderState.Pending)
        {
            // After the marker, 0 emits the marker byte itself, while a nonzero value becomes the
            // run count.
            current.runCount = value;
            if (value != 0)
            {
                current.state = DecoderState.Repeating;
                return;
            }
            output.WriteByte(current.lastByte);
            current.state = DecoderState.Idle;
            return;
        }
        else
        {
            if (current.state == DecoderState.Repeating)
            {
                // Repeating writes the next byte runCount times; with marker M, the input M 3 65
                // outputs 65 three times.
                int count = current.runCount;
                while (count > 0)
                {
                    output.WriteByte(value);
                    count--;
                }
                current.state = DecoderState.Idle;
                return;
            }
            // Reached only from StartMarker: the very first byte becomes the marker and is not
            // output.
            current.lastByte = value;
            current.state = DecoderState.Idle;
            return;
        }
    }
    private static byte[] CreateWindow(int size)
    {
        int index = 0;
        byte[] array = new byte[size];
        // Fills 6144 bytes with the pairs i, j for i below 32 and j below 96, then 1024 bytes
        // holding each value 0 to 255 four times, reaching 7168 exactly; later bytes stay zero
        // until decoded.
        for (int i = 0; i < 32; i++)
        {
            for (int j = 0; j < 96; j++)
            {
                array[index++] = (byte)i;
                array[index++] = (byte)j;
            }
        }
        for (int k = 0; k < 256; k++)
        {
            if (index >= 7168)
            {
                break;
            }
            array[index++] = (byte)k;
            array[index++] = (byte)k;
            array[index++] = (byte)k;
            array[index++] = (byte)k;
        }
        return array;
    }
    private int ReadOffset(int digitCount)
    {
        int result = 0;
        int remaining = digitCount;
        // Joins 3-bit digits with the first as most significant and adds 1, so digits 1 and 2 give
        // 11 and no digits give 1.
        while (remaining > 0)
        {
            int digit = this.offsetDecoder.DecodeSymbol();
            result <<= 3;
            result |= digit;
            remaining--;
        }
        result++;
        return result;
    }
    private int ReadLength(short symbol, out int offsetDigits)
    {
        int result = 0;
        offsetDigits = 0;
        byte continueBit = 4;
        // The first digit comes from the symbol itself: (symbol - 256) / 8 + 1 is the number of
        // offset digits, and its low 3 bits form a length digit.
        bool first = symbol >= 0;
        bool last;
        do
        {
            int digit;
            if (first)
            {
                digit = symbol - 256;
                first = false;
                offsetDigits = digit / 8 + 1;
                digit %= 8;
            }
            else
            {
                digit = this.lengthDecoder.DecodeSymbol();
            }
            // Bit value 4 marks that another digit follows, and the low 2 bits are appended;
            // symbol 269 gives 13, two offset digits and digit 5, and a next digit of 2 gives (1
            // << 2 | 2) + 2 = 8.
            last = (digit & continueBit) == 0;
            digit &= ~continueBit;
            result <<= 2;
            result |= digit;
        }
        while (!last);
        result += 2;
        return result;
    }
    private struct DecoderState
    {
        public byte lastByte;
        public byte runCount;
        public byte state;
        public static byte StartMarker = 100;
        public static byte Idle = 0;
        public static byte Pending = 1;
        public static byte Repeating = 2;
    }
}
