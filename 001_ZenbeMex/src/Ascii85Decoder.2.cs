/// <summary>
/// Decodes Ascii85 text into raw bytes. Decode scans a ByteReader3 from position zero until the
/// reader sits on a token looked up from StringTable2. It writes four zero bytes for each 'z', and
/// otherwise packs up to five base-85 digits from ReadGroup into bytes. ReadGroup and AcceptChar
/// fill the shared digits buffer, and the output buffer is reused for every group, so an instance
/// must not decode two streams at once.
/// </summary>
internal sealed class Ascii85Decoder : DecoderBase3
{
    private readonly byte[] digits = new byte[5];
    private readonly byte[] output = new byte[4];

    internal Ascii85Decoder() : base(EntryKind.Ascii85, null)
    {
    }

    /// <summary>
    /// Place values 85^4 down to 85^0, so a full group d0..d4 sums to d0*52200625 + d1*614125 +
    /// d2*7225 + d3*85 + d4.
    /// </summary>
    private static readonly uint[] Powers = new uint[] { 52200625u, 614125u, 7225u, 85u, 1u };
    private static readonly byte[] ZeroBytes = new byte[5];
    private static readonly System.Collections.Generic.ISet<byte> Whitespace = new System.Collections.Generic.HashSet<byte>(new byte[] { 0, 9, 10, 12, 13, 32 });

    internal override bool IsSeekable()
    {
        return false;
    }

    internal override NamedItemCollection CreateEncoder()
    {
        // Encoding is not supported, so every call throws.
        throw new System.InvalidOperationException(StringTable2.Lookup(-2077007315));
    }

    internal override BitmapSourceBase Decode(System.IO.Stream stream)
    {
        ByteReader3 reader = new ByteReader3(stream, null);
        long value;
        int i, j, byteCount;
        System.IO.MemoryStream result = new System.IO.MemoryStream();
        reader.SetPosition(0L);
        reader.SkipWhitespace();
        while (!reader.IsAtToken(StringTable2.Lookup(-2076715185), true, false))
        {
            reader.SkipWhitespace();
            int digitCount;
            if (reader.IsAtChar('z'))
            {
                result.Write(ZeroBytes, 0, 4);
                ByteReader3 current = reader;
                long position = current.GetPosition();
                current.SetPosition(position + 1L);
            }
            else
            {
                digitCount = ReadGroup(reader);
                byteCount = digitCount - 1;
                // A group of zero or one digit yields no bytes, so decoding stops here even if
                // input remains.
                if (byteCount <= 0)
                {
                    break;
                }
                value = 0L;
                for (i = 0; i < digitCount; i++)
                {
                    value += digits[i] * Powers[i];
                }
                if (digitCount != 5)
                {
                    // A short group is raised by Powers[byteCount] before its bytes are taken. For
                    // example, three digits give two bytes and add Powers[2] = 7225.
                    value += Powers[byteCount];
                }
                for (j = 0; j < byteCount; j++)
                {
                    // Bytes are taken big-endian from bits 31..24 downward, and only the first
                    // byteCount of them are written.
                    output[j] = (byte)(value >> (24 - j * 8));
                }
                result.Write(output, 0, byteCount);
            }
        }
        return new ByteReader3(result, null);
    }

    internal override void ApplyOutput(NamedItemCollection items)
    {
    }

    private int ReadGroup(ByteReader3 reader)
    {
        int count = 0;
        while (count < 5)
        {
            if (reader.IsAtToken(StringTable2.Lookup(-2076715185), true, false))
            {
                break;
            }
            int value = reader.ReadByte();
            if (value == -1 || !AcceptChar(value, ref count))
            {
                break;
            }
        }
        for (int i = count; i < 5; i++)
        {
            digits[i] = 117;
        }
        return count;
    }

    private bool AcceptChar(int value, ref int count)
    {
        // Whitespace is consumed without taking a digit slot.
        if (Whitespace.Contains((byte)value))
        {
            return true;
        }
        // Characters '!' to 'u' become digits 0 to 84. Any other byte ends the group, and that
        // byte has already been read.
        if (value >= 33 && value <= 117)
        {
            digits[count] = (byte)(value - 33);
            count = count + 1;
            return true;
        }
        return false;
    }
}
