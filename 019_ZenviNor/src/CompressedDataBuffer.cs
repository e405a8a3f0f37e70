/// <summary>
/// Holds a string table that is read from a bit buffer and written to a BitWriter5. On read, Open
/// sets a start bit position, and ReadStrings walks back over a one- or two-word size field that
/// ends there, then decodes length-prefixed UTF-16 strings forward from the start of the data up to
/// that field. On write, AppendString adds compact-length-prefixed UTF-16 strings and Finish
/// appends the size field, after which further appends throw.
/// </summary>
internal sealed class CompressedDataBuffer
{
    private readonly System.Collections.Generic.List<string> strings;
    private BitBuffer bitBuffer;
    /// <summary>
    /// Bit position where the string data ends and the size field begins; Open sets it to start and
    /// ReadDataSize moves it.
    /// </summary>
    private long endPosition;
    private long dataEnd;
    private long position;
    private DimensionData document;
    private BitWriter5 buffer;
    private bool finished;
    public CompressedDataBuffer()
    {
        strings = new System.Collections.Generic.List<string>();
        SetBuffer(new BitWriter5());
        SetFinished(false);
    }

    public BitWriter5 GetBuffer()
    {
        return buffer;
    }

    private void SetBuffer(BitWriter5 value)
    {
        buffer = value;
    }

    public bool IsFinished()
    {
        return finished;
    }

    private void SetFinished(bool value)
    {
        finished = value;
    }

    public long GetDataEnd()
    {
        return dataEnd;
    }

    /// <summary>
    /// Call this before ReadStrings; start is the bit just past the size field.
    /// </summary>
    public void Open(BitBuffer source, long start, DimensionData data)
    {
        endPosition = start;
        position = start;
        bitBuffer = source;
        strings.Clear();
        document = data;
    }

    public void ReadStrings()
    {
        ReadDataSize();
        int byteCount, length;
        bool hasMore;
        do
        {
            length = ReadLength();
            byteCount = length * 2;
            // hasMore is judged before the cursor advances, so a string whose bytes end exactly at
            // endPosition is the last one read.
            hasMore = position + (byteCount * 8) < endPosition;
            if (byteCount > 0)
            {
                string value;
                int consumed;
                value = ByteConverter.DecodeUnicodeString(ByteConverter.ReadBytesFromBits(bitBuffer, position, byteCount), length, document.GetStyle(), out consumed);
                strings.Add(value);
                position = position + (byteCount * 8);
            }
            else
            {
                // A zero length still adds an entry, which keeps indexes in the stored order.
                strings.Add(string.Empty);
            }
        }
        while (hasMore);
    }

    public void AppendString(string value)
    {
        if (IsFinished())
        {
            throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923292501));
        }

        // A null value is written as an empty string with length 0.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(value ?? string.Empty);
        bytes = ByteConverter.ReadBytesFromBits(new BitBuffer(bytes, false), position, bytes.Length);
        WriteLength(bytes.Length / 2);
        GetBuffer().AppendBits(new BitBuffer(bytes, false));
    }

    public void Finish()
    {
        if (GetBuffer().HasData())
        {
            long size = GetBuffer().GetPosition() + 1;
            if (size <= 32767)
            {
                new ShortStreamAccessor(GetBuffer()).WriteShort((short)size, true);
            }
            else
            {
                // Sizes above 32767 are split into 15-bit halves: 40000 gives high 1 and low
                // 32768|7232. The high word is written first, so the reader, moving backward,
                // meets the flagged low word first.
                int low = (short)(32768 | (size & 32767));
                int high = (short)(size >> 15);
                new ShortStreamAccessor(GetBuffer()).WriteShort((short)high, true);
                new ShortStreamAccessor(GetBuffer()).WriteShort((short)low, true);
            }
        }

        SetFinished(true);
    }

    public string this[int index]
    {
        get
        {
            if (strings.Count == 0)
            {
                return string.Empty;
            }

            // Indexes at or past the count return an empty string instead of throwing.
            if (index < strings.Count)
            {
                return strings[index];
            }

            return string.Empty;
        }
    }

    private void ReadDataSize()
    {
        position = position - 16;
        int size = new ShortStreamAccessor(bitBuffer, position).ReadShort();
        // When bit 15 is set, a second word comes before this one and holds the bits above 15, as
        // Finish writes them.
        if ((size & 32768) == 32768)
        {
            size = size & 32767;
            position = position - 16;
            int high = new ShortStreamAccessor(bitBuffer, position).ReadShort();
            size = size | (high << 15);
        }

        endPosition = position;
        // The size counts back from the size field to the first string bit, which becomes both
        // dataEnd and the read cursor.
        position = position - size;
        dataEnd = position;
    }

    private short ReadLength()
    {
        CompactShortCodec codec = new CompactShortCodec(bitBuffer, position);
        short length = codec.ReadCompactShort();
        position = codec.GetOffset();
        return length;
    }

    private void WriteLength(int length)
    {
        CompactShortCodec codec = new CompactShortCodec(GetBuffer());
        codec.WriteCompactShort((short)length);
    }
}
