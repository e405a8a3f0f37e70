/*
 * Reads and writes length-prefixed strings in a bit-level buffer. Reading decodes a compact short
 * length at the record's offset, moves the position past it, then takes that many bytes and
 * decodes them with the dimension's style. Each write method encodes the text into bytes, emits a
 * length prefix through CompactShortCodec or ShortStreamAccessor, appends the bytes to the writer
 * and calls RefreshData. ReadString and WriteString use the dimension field, which only the two
 * constructors taking DimensionData set.
 */
using System;
using System.Text;
using ZenviNor;

internal sealed class StringRecord : CadObjectBase2
{
    private readonly DimensionData dimension;
    private readonly CodePages codePage;
    private short level;

    public StringRecord(BitBuffer source, long offset, DimensionData dimension) : base(source, offset)
    {
        this.dimension = dimension;
    }

    public StringRecord(BitBuffer source, long offset, CodePages codePage = ZenviNor.CodePages.Default)
        : base(source, offset)
    {
        this.codePage = codePage;
    }

    public StringRecord(BitBuffer source, long offset, BitWriter5 target, CodePages codePage = ZenviNor.CodePages.Default) : base(source, offset, target)
    {
        this.codePage = codePage;
    }

    public StringRecord(BitWriter5 target, DimensionData dimension) : base(target)
    {
        this.dimension = dimension;
    }

    public short GetLevel()
    {
        return level;
    }

    public void SetLevel(short value)
    {
        level = value;
    }

    public string ReadString()
    {
        string result = string.Empty;
        CompactShortCodec codec = new CompactShortCodec(buffer,
            GetOffset());

        // The length prefix is decoded first, and position is moved to where the codec stopped
        // before the byte read.
        short length = codec.ReadCompactShort();
        position = codec
            .GetOffset();

        // A zero or negative length returns the empty string without reading any bytes.
        if (length > 0)
        {
            byte[] bytes =
                ByteConverter.ReadBytesFromBits(buffer, GetOffset(), length);

            // Position counts bits, so a 5-byte string advances it by 40.
            position += (length * 8);
            return ByteConverter.DecodeString(bytes, dimension.GetStyle());
        }

        return result;
    }

    public void WriteString(string text)
    {
        // Null text is written as an empty string. The bytes use the dimension's style and the
        // default code page.
        byte[] bytes =
            ByteConverter.EncodeString(
                text ?? string.Empty,
                dimension.GetStyle(), ZenviNor.CodePages.Default);

        // The encoded bytes are wrapped in a BitBuffer, read back from bit offset 0 and wrapped
        // again as the payload appended after the prefix.
        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(bytes, false), 0L,
            bytes.Length), false);
        CompactShortCodec codec = new CompactShortCodec(writer);

        // The prefix counts bytes, not characters, and is cast to short, so a byte count of 40000
        // is written as -25536.
        codec.WriteCompactShort((short)bytes.Length);
        writer.AppendBits(bits);
        RefreshData();
    }

    public void WriteEncodedString(
        string text,
        bool addTerminator,
        ZenviNor.CodePages pages)
    {
        System.Text.Encoding
            encoding;
        // When GetEncoding rejects the code page with ArgumentException, it is rethrown with a
        // resource message, and the original becomes the inner exception.
        try
        {
            encoding = Encoding
                    .GetEncoding(
                    CodePagesConvertHelper.GetCode(
                        pages));
        }
        catch (ArgumentException ex)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923297284), ex);
        }

        byte[] bytes = encoding.GetBytes(text),
                raw;
        // With a terminator, the bytes are copied into an array one longer, which leaves a
        // trailing zero. For example, "ab" in a single-byte code page becomes 3 bytes with a
        // prefix of 3.
        if (addTerminator)
        {
            raw = encoding.GetBytes(text);
            bytes = new byte[raw.Length + 1];
            Array.Copy(raw, bytes, raw.Length);
        }

        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(bytes, false), 0L,
            bytes.Length), false);
        CompactShortCodec codec = new CompactShortCodec(writer);

        codec.WriteCompactShort((short)bytes.Length);
        writer.AppendBits(bits);
        RefreshData();
    }

    public void WriteEncodedStringWithFlag(
        string text,
        bool addTerminator,
        ZenviNor.CodePages pages)
    {
        System.Text.Encoding
            encoding;
        try
        {
            encoding = Encoding
                    .GetEncoding(
                    CodePagesConvertHelper.GetCode(
                        pages));
        }
        catch (ArgumentException ex)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923297284), ex);
        }

        byte[] bytes = encoding.GetBytes(text),
                raw;
        if (addTerminator)
        {
            raw = encoding.GetBytes(text);
            bytes = new byte[raw.Length + 1];
            Array.Copy(raw, bytes, raw.Length);
        }

        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(bytes, false), 0L,
            bytes.Length), false);
        // This variant writes the length through ShortStreamAccessor with its flag argument set to
        // true, instead of through the compact codec.
        ShortStreamAccessor accessor = new ShortStreamAccessor(writer);

        accessor.WriteShort((short)bytes.Length, true);
        writer.AppendBits(bits);
        RefreshData();
    }

    public void WriteUnicodeStringWithFlag(string text, bool addTerminator)
    {
        byte[] bytes,
                raw;
        // Null text is written as two zero bytes and treated as empty from here on.
        if (text == null)
        {
            bytes = new byte[2];
            text = string.Empty;
        }

        else
        {
            raw = Encoding.Unicode.GetBytes(text);
            // Two zero bytes are added as a UTF-16 terminator, and they are appended even when
            // addTerminator is false.
            bytes = new byte[raw.Length + 2];
            Array.Copy(raw, bytes, raw.Length);
        }

        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(bytes, false), 0L,
            bytes.Length), false);
        ShortStreamAccessor accessor = new ShortStreamAccessor(writer);
        // The prefix counts UTF-16 units including the terminator, so "ab" gives 6 bytes and a
        // length of 3. Empty text gets 0, or 1 with addTerminator, yet its two zero bytes are
        // still appended.
        short length = (short)(bytes.Length / 2);

        if (text.Length == 0)
        {
            length = 0;
        }

        if (addTerminator && text.Length == 0)
        {
            length++;
        }

        accessor.WriteShort(length, true);
        writer.AppendBits(bits);
        RefreshData();
    }

    public void WriteUnicodeString(string text)
    {
        byte[] bytes =
            Encoding.Unicode.GetBytes(text);

        BitBuffer bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(bytes, false), 0L,
            bytes.Length), false);
        CompactShortCodec codec = new CompactShortCodec(writer);

        // Here the prefix is the character count, not the byte count: "ab" writes 2, followed by 4
        // bytes and no terminator.
        codec.WriteCompactShort((short)text.Length);
        writer.AppendBits(bits);
        RefreshData();
    }
}
